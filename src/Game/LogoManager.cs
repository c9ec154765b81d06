/*
 * Runs the title logo. Start schedules ShowTopScore after topScoreDelay seconds, which adds the
 * top-score prefab as a child. The first new game cancels that pending call, unsubscribes and
 * destroys the logo object.
 */
using UnityEngine;

public class LogoManager : MonoBehaviour {

	private GameManager manager;
	public GameObject topScorePrefab;
	public float topScoreDelay = 1f;
	
	void Start ()
	{
		manager = GameManager.SharedInstance;
		if (manager != null)
		{
			manager.OnNewGame += Manager_OnNewGame;
		}
		Invoke ("ShowTopScore", topScoreDelay);
	}
	
	void Manager_OnNewGame (object sender, GameEventArgs e) {
		if (gameObject != null)
		{
			CancelInvoke ("ShowTopScore");
			manager.OnNewGame -= Manager_OnNewGame;
			Destroy (gameObject);
		}
	}
	
	void ShowTopScore ()
	{
		if (gameObject != null && topScorePrefab != null)
		{
			var topScore = Instantiate (topScorePrefab, new Vector3 (0f, 0.34f, 2.49f), Quaternion.identity);
			topScore.transform.parent = this.transform;
		}
	}
}
