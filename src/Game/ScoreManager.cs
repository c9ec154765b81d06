using UnityEngine;

public class ScoreManager : MonoBehaviour, IScoreManager {
	
	
	private GameManager manager;
	public int score;
	
	public int Score
	{
		get
		{
			// Capped at 999999 so the value fits six decimal digits.
			return System.Math.Min (score, 999999);
		}
	}
	
	// Use this for initialization
	void Start () {
		manager = GameManager.SharedInstance;
	}
	
	// Update is called once per frame
	void Update () {
		if (manager != null)
		{
			score = manager.score;
		}
	}
}
