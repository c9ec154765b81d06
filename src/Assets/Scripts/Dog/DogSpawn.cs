/*
 * Spawns one copy of the assigned prefab at a fixed point left of the origin, unrotated.
 */
using UnityEngine;

public class DogSpawn : MonoBehaviour
{    
    public GameObject prefab;    
    
    public void Spawn() {
        CreatePrefabAtPosition(new Vector3(-3f, 0f, 1.25f));
    }

    public void CreatePrefabAtPosition(Vector3 position)
    {
        Instantiate(prefab, position, Quaternion.identity);
    }
}
