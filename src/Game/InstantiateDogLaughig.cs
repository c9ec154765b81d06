/*
 * Instantiates the assigned prefab without rotation at a given position, or at (0, 0, 1.75) when
 * no position is given.
 */
using UnityEngine;

public class InstantiateDogLaughig : MonoBehaviour {
	
	public GameObject prefab;
	
	public void CreatePrefabAtPosition()
	{
		CreatePrefabAtPosition(new Vector3(0f, 0f, 1.75f));
	}
	
	public void CreatePrefabAtPosition(Vector3 position)
	{
		Instantiate(prefab, position, Quaternion.identity);
	}
}
