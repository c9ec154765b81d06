/*
 * Slides the object up to its starting position. Each physics step sets y below the start by a
 * shrinking fraction of Y_MOVEMENT, and y_ticks drops by two per step, so the motion lasts 15
 * steps.
 */
using UnityEngine;

public class DogLaughingMovement : MonoBehaviour
{

    private Vector3 pos;
    /// <summary>
    /// Held as a float so y_ticks / Y_TICKS divides as a fraction instead of an integer.
    /// </summary>
    private float y_ticks = Y_TICKS;

    private const float Y_MOVEMENT = 4;
    private const int Y_TICKS = 30;

    // Use this for initialization
    void Start()
    {
        pos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void FixedUpdate()
    {
        if (y_ticks > 0)
        {
            // Example: at 30 ticks y is 4 below the start, at 15 ticks it is 2 below, and the last
            // value written, at 1 tick, is 4/30 below.
            transform.position = new Vector3(pos.x, pos.y - (y_ticks / Y_TICKS) * Y_MOVEMENT, pos.z);
            y_ticks--;
        }

        if (y_ticks > 0)
        {
            transform.position = new Vector3(pos.x, pos.y - (y_ticks / Y_TICKS) * Y_MOVEMENT, pos.z);
            y_ticks--;
        }
    }
}
