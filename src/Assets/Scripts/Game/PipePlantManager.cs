/*
 * Raises or lowers a pipe plant through animator triggers and records its position in isUp. It
 * rises on Start and on game over, and at each level start it goes up or down with roughly even
 * odds. A shot while up adds shotPoints to the shared score and lowers it.
 */
using UnityEngine;

public class PipePlantManager : MonoBehaviour
{
    private Animator anim;
    private GameManager manager;
    /// <summary>
    /// Mirrors the last trigger sent, not the animator's actual state; the guards below use it to
    /// avoid sending the same trigger twice.
    /// </summary>
    private bool isUp = false;

    public int shotPoints = 50;

    // Use this for initialization
    void Start()
    {
        manager = GameManager.SharedInstance;
        manager.OnStartLevel += Manager_OnStartLevel;
        manager.OnGameOver += Manager_OnGameOver;
        anim = GetComponent<Animator>();
        PlantUp();
    }

    private void Manager_OnGameOver(object sender, GameEventArgs e)
    {
        if (!isUp)
        {
            PlantUp();
        }
    }

    private void Manager_OnStartLevel(object sender, GameEventArgs e)
    {
        if (Random.Range(0f, 1f) > 0.5f)
        {
            if (!isUp)
            {
                PlantUp();
            }
        }
        else {
            if(isUp)
            {
                PlantDown();
            }
        }
    }

    public void PlantUp()
    {
        isUp = true;
        anim.SetTrigger("PlantUp");
    }

    public void PlantDown() {
        isUp = false;
        anim.SetTrigger("PlantDown");
    }

    public void PlantShot() {
        // A lowered plant scores nothing and ignores the shot.
        if (isUp) {
            manager.score += shotPoints;
            PlantDown();
        }
    }

}
