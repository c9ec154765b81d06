/*
 * Instantiates the assigned prefab without rotation at a world position the caller supplies.
 */
using UnityEngine;

public class InstantiatePrefab : MonoBehaviour {
	
	public GameObject prefab;
	
	public void CreatePrefabAtPosition(Vector3 position)
	{
		Instantiate(prefab, position, Quaternion.identity);
	}
}
