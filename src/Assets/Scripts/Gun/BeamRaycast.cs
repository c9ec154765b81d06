/*
 * Casts a ray from this object along its local up axis. Physics.Raycast reports only the nearest
 * collider, so anything in front blocks targets behind it. A hit tagged Target goes to that
 * object's IZapperTarget; a tagged object without one is only logged.
 */
using UnityEngine;

public class BeamRaycast : MonoBehaviour {

    public void Trigger()
    {
        RaycastHit hit;
        Vector3 position = transform.position;
        Vector3 forward = transform.up;
        if(Physics.Raycast(position, forward, out hit))
        {
            if (hit.collider.gameObject.tag == "Target")
            {
                IZapperTarget target = hit.collider.gameObject.GetComponent<IZapperTarget>();

                if (target != null)
                {
                    target.Hit(hit);
                }
                else {
                    Debug.Log("Hit Target is not of IZapperTarget!");
                }
            }
        }
    }
}
