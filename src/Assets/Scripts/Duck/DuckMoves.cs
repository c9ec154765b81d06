/*
 * Gives a live duck a random wandering flight by writing its Rigidbody velocity, and reacts to its
 * DuckManager's events. While the duck is happy and not exiting, each physics step counts down
 * three per-axis timers. The first step picks random speeds and timers. Crossing a bound turns
 * that axis back inward, and an expired timer picks a new random direction. X and Y speeds are
 * scaled by the manager's speedMult, but Z is not. Start reads manager.rb, which DuckManager fills
 * in Awake.
 */
using UnityEngine;

public class DuckMoves : MonoBehaviour
{
    DuckManager manager;

    /// <summary>
    /// Timer range in physics steps; the integer Random.Range excludes its maximum, so timers run
    /// from 30 to 179 steps.
    /// </summary>
    public int minimumCounter = 30;
    public int maximumCounter = 180;
    public float minimumSpeedX = 0.25f;
    public float minimumSpeedY = 0.25f;
    public float maximumSpeedX = 1.0f;
    public float maximumSpeedY = 0.5f;
    public float maximumSpeedZ = 0.1f;
    public float minimumSpeedZ;
    public float minimumX = -5f;
    public float minimumY = 0.2f;
    public float maximumX = 5f;
    public float maximumY = 5f;
    public float minimumZ;
    public float maximumZ = 5f;

    /// <summary>
    /// Per-axis countdowns, in FixedUpdate steps, until that axis picks a new random speed.
    /// </summary>
    private int counterX;
    private int counterY;
    private int counterZ;

    /// <summary>
    /// Current speed per axis, written to rb.velocity every step; speedX and speedY both zero means
    /// the duck has not yet been launched.
    /// </summary>
    private float speedX;
    private float speedY;
    private float speedZ;

    private Rigidbody rb;

    // Use this for initialization
    void Start()
    {
        manager = GetComponent<DuckManager>();
        rb = manager.rb;
        manager.OnShot += Manager_OnShot;
        // Body and head shots share one handler, so both stop the duck.
        manager.OnHeadShot += Manager_OnShot;
        manager.OnDead += Manager_OnDead;
        manager.OnExiting += Manager_OnExiting;
    }

    private void Manager_OnDead(object sender, DuckEventArgs e)
    {
        // A dead duck falls under gravity and may tumble, since rotation is no longer frozen.
        rb.useGravity = true;
        rb.freezeRotation = false;
    }

    private void Manager_OnShot(object sender, DuckEventArgs e)
    {
        // FixedUpdate stops steering after this because DuckManager sets isShot before raising the
        // event, so the zero velocity holds.
        rb.velocity = Vector3.zero;
    }

    private void Manager_OnExiting(object sender, DuckEventArgs e)
    {
        // Keeps the last horizontal speed while climbing at 1 and moving toward positive z at 2;
        // isExiting is already set, so FixedUpdate no longer overrides this.
        rb.velocity = new Vector3(speedX, 1f, 2f);
    }

    void FixedUpdate()
    {
        if (manager.isHappy && !manager.isExiting)
        {
            counterX--;
            counterY--;
            counterZ--;

            if (speedX == 0 && speedY == 0)
            {
                // Random.Range(0, 2) returns 0 or 1 and acts as a coin flip for the sign. For
                // example, a magnitude of 0.6 with speedMult 1.5 gives ±0.9.
                speedX = manager.speedMult * (Random.Range(0, 2) == 0 ? -Random.Range(minimumSpeedX, maximumSpeedX) : Random.Range(minimumSpeedX, maximumSpeedX));
                // The first vertical speed is always upward.
                speedY = manager.speedMult * Random.Range(minimumSpeedY, maximumSpeedY);
                speedZ = Random.Range(0, 2) == 0 ? -Random.Range(minimumSpeedZ, maximumSpeedZ) : Random.Range(minimumSpeedZ, maximumSpeedZ);
                counterX = Random.Range(minimumCounter, maximumCounter);
                counterY = Random.Range(minimumCounter, maximumCounter);
                counterZ = Random.Range(minimumCounter, maximumCounter);

                rb.velocity = new Vector3(speedX, speedY, speedZ);
                gameObject.transform.rotation = Quaternion.LookRotation(new Vector3(rb.velocity.x, rb.velocity.z, rb.velocity.z));
            }

            // Bound checks run after the countdown and reset that axis's timer to at least 30, so
            // the expired-timer checks below cannot undo the inward turn in the same step.
            if (transform.position.x > maximumX)
            {
                speedX = manager.speedMult * -Random.Range(minimumSpeedX, maximumSpeedX);
                counterX = Random.Range(minimumCounter, maximumCounter);
            }

            if (transform.position.x < minimumX)
            {
                speedX = manager.speedMult * Random.Range(minimumSpeedX, maximumSpeedX);
                counterX = Random.Range(minimumCounter, maximumCounter);
            }

            if (transform.position.y > maximumY)
            {
                speedY = manager.speedMult * -Random.Range(minimumSpeedY, maximumSpeedY);
                counterY = Random.Range(minimumCounter, maximumCounter);
            }

            if (transform.position.y < minimumY)
            {
                speedY = manager.speedMult * Random.Range(minimumSpeedY, maximumSpeedY);
                counterY = Random.Range(minimumCounter, maximumCounter);
            }

            if (transform.position.z > maximumZ)
            {
                // Z speeds ignore speedMult, unlike X and Y.
                speedZ = -Random.Range(minimumSpeedZ, maximumSpeedZ);
                counterZ = Random.Range(minimumCounter, maximumCounter);
            }

            if (transform.position.z < minimumZ)
            {
                speedZ = Random.Range(minimumSpeedZ, maximumSpeedZ);
                counterZ = Random.Range(minimumCounter, maximumCounter);
            }

            // Each timer loses one per step, so a timer set to 45 picks a new random sign and
            // speed on the 45th step.
            if (counterX <= 0)
            {
                speedX = manager.speedMult * (Random.Range(0, 2) == 0 ? -Random.Range(minimumSpeedX, maximumSpeedX) : Random.Range(minimumSpeedX, maximumSpeedX));
                counterX = Random.Range(minimumCounter, maximumCounter);
            }

            if (counterY <= 0)
            {
                speedY = manager.speedMult * (Random.Range(0, 2) == 0 ? -Random.Range(minimumSpeedY, maximumSpeedY) : Random.Range(minimumSpeedY, maximumSpeedY));
                counterY = Random.Range(minimumCounter, maximumCounter);
            }

            if (counterZ <= 0)
            {
                speedZ = Random.Range(0, 2) == 0 ? -Random.Range(minimumSpeedZ, maximumSpeedZ) : Random.Range(minimumSpeedZ, maximumSpeedZ);
                counterZ = Random.Range(minimumCounter, maximumCounter);
            }

            // The velocity is reassigned every step, so impacts and other forces do not persist
            // while the duck is happy; the duck faces its horizontal heading.
            rb.velocity = new Vector3(speedX, speedY, speedZ);
            gameObject.transform.rotation = Quaternion.LookRotation(new Vector3(rb.velocity.x, 0, rb.velocity.z));
        }
    }
}
