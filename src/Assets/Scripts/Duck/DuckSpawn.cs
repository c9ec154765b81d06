/*
 * Places ducks at random spots. For each duck, Spawn clamps currentZ plus zAdded into the band
 * from minimumZ to maximumZ. It then picks a depth offset between zero and that clamped depth,
 * rounded to a half unit. The x range widens by the same offset, so deeper ducks can appear
 * further to the sides. CreatePrefabAtPosition picks one of three prefabs with equal odds.
 */
using UnityEngine;

public class DuckSpawn : MonoBehaviour
{    
    public GameObject prefab1;
    public GameObject prefab2;
    public GameObject prefab3;

    public float minimumX = -1.75f;
    public float maximumX = 1.75f;
    public float Y = 0.1f;
    public float minimumZ = 1.75f;
    public float maximumZ = 5.75f;

    public float currentZ = 3.25f;

    public void Spawn(int count, float zAdded = 0f) {
        for (int i = 0; i < count; i++)
        {
            // Example with defaults and zAdded 0: z is 3.25 and dz is 1.5. A random 1.1 doubles to
            // 2.2, rounds to 2 and halves to 1.0, so x falls between -2.75 and 2.75 at z 2.75.
            // Math.Round rounds exact halves to even.
            float z = System.Math.Max(minimumZ, System.Math.Min(currentZ + zAdded, maximumZ));
            float dz = z - minimumZ;
            float dzHalf = (float) System.Math.Round(UnityEngine.Random.Range(0f, dz) * 2)/2f;

            float x = UnityEngine.Random.Range(minimumX - dzHalf, maximumX + dzHalf);
            CreatePrefabAtPosition(new Vector3(x, Y, minimumZ + dzHalf));
        }
    }

    private System.Collections.IEnumerator RandDuckSpawnDelay(float maxDelay) {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f, maxDelay));
    }

    public void CreatePrefabAtPosition(Vector3 position)
    {
        // The integer range yields 0, 1 or 2; 0 falls to the default branch and spawns prefab1.
        int nextDuck = UnityEngine.Random.Range(0, 3);
        switch (nextDuck)
        {
            case 1:
                Instantiate(prefab2, position, Quaternion.identity);
                break;
            case 2:
                Instantiate(prefab3, position, Quaternion.identity);
                break;
            default:
                Instantiate(prefab1, position, Quaternion.identity);
                break;
        }
    }
}
