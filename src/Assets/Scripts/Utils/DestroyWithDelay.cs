using UnityEngine;

public class DestroyWithDelay : MonoBehaviour
{

    public float destroyDelay = 2f;

    // Use this for initialization
    void Start()
    {
        // The object removes itself destroyDelay seconds after it starts.
        Destroy(gameObject, destroyDelay);
    }
}
