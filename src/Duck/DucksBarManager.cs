using UnityEngine;

public class DucksBarManager : MonoBehaviour
{
    private GameManager manager;
    public int numberOfDucks = 4;

    // Use this for initialization
    void Start()
    {
        manager = GameManager.SharedInstance;
    }

    // Update is called once per frame
    void Update()
    {
        if (manager != null)
        {
            // Follows the level's duck quota every frame, keeping 4 until the manager is found.
            numberOfDucks = manager.duckQuotaForLevel;
        }
    }
}
