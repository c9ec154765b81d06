/*
 * Turns a kinematic body without gravity into a falling one once the zapper hits it.
 */
using UnityEngine;

public class GravityTarget : MonoBehaviour, IZapperTarget
{

    private Rigidbody rb;

    public bool isShot = false;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        // Any mismatch between isShot and useGravity releases the body, including a body that
        // already used gravity before being shot.
        if (isShot != rb.useGravity)
        {
            rb.isKinematic = false;
            rb.useGravity = true;
        }
    }

    public void Hit(RaycastHit hit)
    {        
        isShot = true;
    }
}
