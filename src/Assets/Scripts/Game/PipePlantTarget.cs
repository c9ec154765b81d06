/*
 * Passes zapper hits to the assigned PipePlantManager, or ignores them if none is set.
 */
using UnityEngine;

public class PipePlantTarget : MonoBehaviour, IZapperTarget
{
    public PipePlantManager manager;

    public void Hit(RaycastHit hit)
    {
        if (manager != null)
        {
            manager.PlantShot();
        }
    }
}
