using UnityEngine;

public class DuckBarManager : MonoBehaviour
{

    public int index;

    DucksBarManager manager;

    private RendererToggle rt;

    // Use this for initialization
    void Start()
    {
        manager = transform.parent.GetComponent<DucksBarManager>();
        rt = GetComponent<RendererToggle>();
    }

    // Update is called once per frame
    void Update()
    {
        // A bar slot shows only while the level quota exceeds its zero-based index.
        rt.enabled = manager.numberOfDucks > index;
    }
}
