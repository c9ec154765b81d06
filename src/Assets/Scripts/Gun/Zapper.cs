/*
 * On each frame that Fire1 goes down while the shared GameManager still has bullets, spends one
 * bullet and triggers the beam.
 */
using UnityEngine;

public class Zapper : MonoBehaviour
{
    public BeamRaycast beam;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Fire1") && GameManager.SharedInstance.bullets > 0)
        {
            GameManager.SharedInstance.bullets--;
            beam.Trigger();
        }
    }
}
