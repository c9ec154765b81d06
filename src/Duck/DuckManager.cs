/*
 * Holds one duck's state and announces its life cycle through events that the movement, animation
 * and audio components subscribe to. A shot adds points, marks the duck shot and schedules Dead.
 * The first collision after death marks it down, unregisters it and schedules Destroy, which
 * raises OnDeadEnd or OnHappyEnd and then destroys the object. Exiting needs a happy duck and,
 * once set, blocks shot, death and down. Quacks repeat at random intervals timed against
 * Time.fixedTime and are announced only while happy.
 */
using System;
using UnityEngine;

public class DuckManager : MonoBehaviour
{
    [HideInInspector]
    public Rigidbody rb;

    [HideInInspector]
    public string uuid = Guid.NewGuid().ToString();

    /// <summary>
    /// Copy of Time.fixedTime, refreshed in Awake and every Update; it is the clock for quack
    /// timing.
    /// </summary>
    public float fixedTime;

    public float deadDelay = 1.0f;
    public float destroyDelay = 1.0f;
    public int shotPoints = 100;
    public int headShotPoints = 150;
    public float speedMult = 1f;

    public float kwekInterValMin = 2f;
    public float kwekInterValMax = 5f;

    /// <summary>
    /// Read when the component is constructed, so GameManager.SharedInstance must already exist
    /// when a duck is created.
    /// </summary>
    private GameManager gameManager = GameManager.SharedInstance;
    private float fixedDeltaTime = 0.02f;

    public bool isShot { get; private set; }
    public bool isDead { get; private set; }
    public bool isDown { get; private set; }
    public bool isExiting { get; private set; }

    public bool isActive { get { return !isExiting && !isDown; } }
    /// <summary>
    /// Turns false as soon as a shot lands, and no code path sets it back.
    /// </summary>
    public bool isHappy { get { return !isShot && !isDead; } }
    /// <summary>
    /// Example: a velocity of (3, 1) counts as horizontal since 3 &gt; 1.5, but (1.2, 1) does not;
    /// without a Rigidbody it reports true.
    /// </summary>
    public bool isHorizontal { get { return rb != null ? Math.Abs(rb.velocity.x) > 1.5 * Math.Abs(rb.velocity.y) : true; } }

    public float NextKwekTime { get; private set; }
    public float NextKwekRemainingTime {
        get {
            // A NextKwekTime of 0 means no quack is scheduled. Otherwise, with next 12.5 and
            // fixedTime 13.0 the value is -0.5, and Update quacks.
            return NextKwekTime == 0 ? 0 : NextKwekTime - fixedTime;
        }
    }

    public event EventHandler<DuckEventArgs> OnShot;
    public event EventHandler<DuckEventArgs> OnHeadShot;
    public event EventHandler<DuckEventArgs> OnDead;
    public event EventHandler<DuckEventArgs> OnDown;
    public event EventHandler<DuckEventArgs> OnExiting;
    public event EventHandler<DuckEventArgs> OnDeadEnd;
    public event EventHandler<DuckEventArgs> OnHappyEnd;
    public event EventHandler<DuckEventArgs> OnKwek;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        fixedDeltaTime = Time.fixedDeltaTime;
        fixedTime = Time.fixedTime;
    }

    // Use this for initialization
    void Start()
    {
        isShot = false;
        isDead = false;
        isDown = false;
        isExiting = false;
        // Replaces any inspector value with the current level's speed.
        speedMult = gameManager.duckSpeedForLevel;
        // Registers with the game manager; OnCollisionEnter unregisters the duck when it lands
        // dead.
        gameManager.Add(this);
        Kwek();
    }

    // Update is called once per frame
    void Update()
    {
        fixedTime = Time.fixedTime;
        if (NextKwekRemainingTime < 0)
        {
            Kwek();
        }
    }

    public void Shot()
    {
        if (!isExiting)
        {
            isShot = true;
            gameManager.score += shotPoints;

            if (OnShot != null)
            {
                OnShot(this, new DuckEventArgs(this));
            }

            // Invoke finds methods by name, so renaming Dead, Kwek or Destroy silently stops the
            // scheduled calls.
            Invoke("Dead", deadDelay);
        }
    }

    public void HeadShot()
    {
        if (!isExiting)
        {
            isShot = true;
            gameManager.score += headShotPoints;

            if (OnHeadShot != null)
            {
                OnHeadShot(this, new DuckEventArgs(this));
            }

            Invoke("Dead", deadDelay);
        }
    }

    public void Dead()
    {
        if (!isExiting)
        {
            isDead = true;

            if (OnDead != null)
            {
                OnDead(this, new DuckEventArgs(this));
            }
        }
    }

    public void Down()
    {
        if (!isExiting)
        {
            isDown = true;

            if (OnDown != null)
            {
                OnDown(this, new DuckEventArgs(this));
            }
        }
    }

    public void Kwek()
    {
        // Reschedules even when the duck is not happy, so the timer keeps running. For example,
        // fixedTime 10 and a random 3.2 give 13.2.
        NextKwekTime = fixedTime + UnityEngine.Random.Range(kwekInterValMin, kwekInterValMax);

        if (isHappy && OnKwek != null)
        {
            OnKwek(this, new DuckEventArgs(this));
        }
    }


    public void Exiting()
    {
        if (isHappy)
        {
            isExiting = true;

            if (OnExiting != null)
            {
                OnExiting(this, new DuckEventArgs(this));
            }

            // isHappy still holds here, so the quack one second later is announced while the duck
            // leaves.
            Invoke("Kwek", 1.0f);
        }
    }

    public void Destroy()
    {
        // A happy duck, for example one that left the safe zone, raises OnHappyEnd; a shot or dead
        // one raises OnDeadEnd.
        if (isHappy)
        {
            if (OnHappyEnd != null)
            {
                OnHappyEnd(this, new DuckEventArgs(this));
            }
        }
        else
        {
            if (OnDeadEnd != null)
            {
                OnDeadEnd(this, new DuckEventArgs(this));
            }
        }

        // Passing gameObject resolves to Unity's Object.Destroy overload, so this does not call
        // itself.
        Destroy(gameObject);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // A shot duck that is not yet dead ignores collisions, so a duck shot over the ground
        // still waits for Dead.
        if (isDead && !isExiting)
        {
            Down();
            gameManager.Remove(this);
            Invoke("Destroy", destroyDelay);
        }
    }
}
