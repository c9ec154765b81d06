using UnityEngine;

public class DirtController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // A red ray one unit up, kept 20 s, as a visual aid for debugging.
        Debug.DrawRay(transform.position, Vector3.up, Color.red, 20f, true);
    }
}
