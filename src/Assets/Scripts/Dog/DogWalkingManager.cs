/*
 * Drives a dog through a one-way sequence in each physics step. It waits for the animator to enter
 * Walking and then moves right at walkSpeed. Near the origin it fires the Jump trigger. When
 * Barking plays it stops, and when Jumping plays it ends in Exit, where nothing more happens. Each
 * step after the first waits on an animator state name, so the controller must reach those states
 * in that order. DetroyDog advances the shared game manager's level and destroys the dog 0.1
 * seconds later.
 */
using UnityEngine;

public class DogWalkingManager : MonoBehaviour
{

    private Rigidbody rb;
    private Animator anim;

    enum DogWalkingStates
    {
        Idle,
        Walking,
        Barking,
        Jumping,
        Exit
    }

    public float walkSpeed = 0.25f;

    private int jumpHash = Animator.StringToHash("Jump");

    /// <summary>
    /// Starts as Idle, the enum's default value.
    /// </summary>
    private DogWalkingStates states;
    private GameManager gameManager;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        gameManager = GameManager.SharedInstance;
    }

    void FixedUpdate()
    {
        switch (states)
        {
            case DogWalkingStates.Idle:
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Walking"))
                {
                    // Velocity is set once here; later states only read the position until Barking
                    // zeroes it.
                    rb.velocity = new Vector3(walkSpeed, 0, 0);
                    states = DogWalkingStates.Walking;
                }
                break;
            case DogWalkingStates.Walking:
                // Both bounds are strict, so the Jump trigger fires only when x is strictly
                // between -0.32 and 0.32.
                if (transform.position.x < 0.32)
                {
                    if (transform.position.x > -0.32)
                    {
                        anim.SetTrigger(jumpHash);
                        states = DogWalkingStates.Barking;
                    }    
                }
                break;
            case DogWalkingStates.Barking:
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Barking"))
                {
                    rb.velocity = Vector3.zero;
                    states = DogWalkingStates.Jumping;
                }
                break;
            case DogWalkingStates.Jumping:
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("Jumping"))
                {
                    states = DogWalkingStates.Exit;
                }
                break;
            default:
                break;
        }
    }

    public void DetroyDog()
    {
        gameManager.NextLevel();
        Destroy(gameObject, 0.1f);
    }
}
