/*
 * At each round end, spawns a dog prefab chosen by how many of that round's ducks died.
 */
using UnityEngine;

public class RoundEndSpawn : MonoBehaviour {
	
	public GameObject dogLaughing;
	
	public GameObject dog1Duck;
	public GameObject dog2Ducks;
	public GameObject dog3Ducks;
	
	private GameManager manager;

	
	// Use this for initialization
	void Start () {
		manager = GameManager.SharedInstance;
		manager.OnEndRound += Manager_OnEndRound;
	}
	
	void Manager_OnEndRound (object sender, GameEventArgs e)
	{
		var deadDucks = e.Manager.roundDucksDead;
		// With no deaths the laughing dog appears at (0, 0, 1.75). Otherwise the dog is placed at
		// the ground x, z of the last downed duck, with Vector3.zero standing for no recorded
		// position. Four or more deaths fall through to the three-duck dog.
		switch (deadDucks)
		{
		case 0:
			CreatePrefabAtPosition (dogLaughing, new Vector3 (0f, 0f, 1.75f));
			break;
		case 1:
			CreatePrefabAtPosition (dog1Duck, e.Manager.lastDeadDuckPosition == Vector3.zero ? new Vector3 (0f, 0f, 1.75f) : new Vector3 (e.Manager.lastDeadDuckPosition.x, 0f, e.Manager.lastDeadDuckPosition.z));
			break;
		case 2:
			CreatePrefabAtPosition (dog2Ducks, e.Manager.lastDeadDuckPosition == Vector3.zero ? new Vector3 (0f, 0f, 1.75f) : new Vector3 (e.Manager.lastDeadDuckPosition.x, 0f, e.Manager.lastDeadDuckPosition.z));
			break;
		case 3:
		default:
			CreatePrefabAtPosition (dog3Ducks, e.Manager.lastDeadDuckPosition == Vector3.zero ? new Vector3 (0f, 0f, 1.75f) : new Vector3 (e.Manager.lastDeadDuckPosition.x, 0f, e.Manager.lastDeadDuckPosition.z));
			break;
		}
	}
	
	public void CreatePrefabAtPosition(GameObject prefab, Vector3 position)
	{
		Instantiate(prefab, position, Quaternion.identity);
	}
}
