/*
 * Trigger has an empty body, so calling it has no effect.
 */
using UnityEngine;

public class BeamLight : MonoBehaviour {

    public void Trigger()
    {

    }
}
