using UnityEngine;
using UnityEngine.Rendering;

public class SpriteShadow : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Set explicitly so the sprite both casts and receives shadows.
		gameObject.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
		gameObject.GetComponent<Renderer>().receiveShadows = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
