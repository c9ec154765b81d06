using UnityEngine;

/// <summary>
/// Copies the public enabled flag to every Renderer on this object and all its descendants,
/// recursing through the children. It applies the flag only on frames where the value has changed.
/// </summary>
public class RendererToggle : MonoBehaviour {
	public bool enabled = false;
	
	private bool enabled_;
	
	void Start () {
		// Starting with the opposite value makes the first Update apply the initial flag.
		enabled_ = !enabled;
	}
	
	void Update () {
		if (enabled_ != enabled)
		{
			enabled_ = enabled;
			EnableForObjectAndChilderen (gameObject, enabled);
		}
	}
	
	private static void EnableForObjectAndChilderen (GameObject gameObject, bool value)
	{
		if (gameObject == null) return;
		var components = gameObject.GetComponents<Renderer>();
		foreach (var component in components)
		{
			component.enabled = value;
		}
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			GameObject child = gameObject.transform.GetChild (i).gameObject;
			RendererToggle.EnableForObjectAndChilderen (child, value);
		}
	}
}
