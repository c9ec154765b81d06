using UnityEngine;

public class ColliderToggle : MonoBehaviour
{

    public bool enabled = false;

    private bool enabled_;

    // Use this for initialization
    void Start()
    {
        // Starts out of sync, so the first Update always applies the inspector value.
        enabled_ = !enabled;
    }

    // Update is called once per frame
    void Update()
    {
        // The hierarchy is walked only when the flag changes, not every frame.
        if (enabled_ != enabled)
        {
            enabled_ = enabled;
            EnableForObjectAndChilderen(gameObject, enabled);
        }
    }

    // Enable/Disable collider for any given object recursively
    private static void EnableForObjectAndChilderen(GameObject gameObject, bool value)
    {
        if (gameObject == null)
        {
            return;
        }

        // Set collider in current object
        Collider[] colliders = gameObject.GetComponents<Collider>();
        foreach (Collider collider in colliders)
        {
            collider.enabled = value;
        }

        // Set collider for its childs
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            // Recursion covers children at any depth.
            GameObject child = gameObject.transform.GetChild(i).gameObject;
            EnableForObjectAndChilderen(child, value);
        }
    }
}
