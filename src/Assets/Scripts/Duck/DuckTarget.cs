/*
 * Forwards a zapper hit to the linked DuckManager. A hit on a SphereCollider counts as a head shot
 * and any other collider as a body shot. Without a manager it logs a warning and does nothing
 * else.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class DuckTarget : MonoBehaviour, IZapperTarget
{    
    public DuckManager duckManager;

    public void Hit(RaycastHit hit)
    {
        if (duckManager != null)
        {
            if (hit.collider is SphereCollider) {
                duckManager.HeadShot();
            }
            else {
                duckManager.Shot();
            }
        }
        else
        {
            Debug.LogWarning("DuckTarget is missing the DuckManager reference.");
        }
    }    
}
