/*
 * Removes the duck through DuckManager.Destroy once its y or z distance from the origin exceeds
 * the safe-zone limit in either direction. With the defaults, a y of 10.5 or a z of -11 triggers
 * it.
 */
using UnityEngine;

public class DuckHappyEnd : MonoBehaviour
{
    Rigidbody rb;
    private DuckManager manager;

    public float safeZoneY = 10;
    public float safeZoneZ = 10;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        manager = GetComponent<DuckManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (System.Math.Abs(rb.transform.position.y) > safeZoneY || System.Math.Abs(rb.transform.position.z) > safeZoneZ)
        {
            manager.Destroy();
        }
    }
}
