/*
 * When the shared GameManager raises OnGameOver, spawns the logoMenu prefab at a fixed point in
 * front of the origin. Each game over adds another copy, and a game over raised before Start
 * subscribes is not seen.
 */
using UnityEngine;

public class GameEndSpawn : MonoBehaviour
{

    public GameObject logoMenu;

    private GameManager manager;

    // Use this for initialization
    void Start()
    {
        manager = GameManager.SharedInstance;
        manager.OnGameOver += Manager_OnGameOver;
    }

    private void Manager_OnGameOver(object sender, GameEventArgs e)
    {
        CreatePrefabAtPosition(logoMenu, new Vector3(0f, 0.5f, 2.5f));
    }

    public void CreatePrefabAtPosition(GameObject prefab, Vector3 position)
    {
        Instantiate(prefab, position, Quaternion.identity);
    }
}
