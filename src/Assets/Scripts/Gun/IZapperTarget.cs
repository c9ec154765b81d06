/*
 * Declares a Hit method that receives the RaycastHit describing where a ray struck.
 */
using UnityEngine;

public interface IZapperTarget
{
    void Hit(RaycastHit hit);
}
