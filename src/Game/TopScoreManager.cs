/*
 * Reports the game manager's top score, capped at 999999 so that it fits in six digits.
 */
using UnityEngine;

public class TopScoreManager : MonoBehaviour, IScoreManager {
	
	public int Score
	{
		get
		{
			return System.Math.Min (GameManager.SharedInstance.topScore, 999999);
		}
	}
}
