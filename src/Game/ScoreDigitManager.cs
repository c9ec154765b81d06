/*
 * Drives one digit of a score display. Each frame it reads Score from the IScoreManager on the
 * parent, and on a change it sets the animator's Number.
 */
using UnityEngine;

public class ScoreDigitManager : MonoBehaviour {
	
	private Animator anim;
	private IScoreManager manager;
	
	public int Digit;
	private int score;
	
	public int Score
	{
		get
		{
			return score;
		}
		set
		{
			score = value;
			
			var divide = (int) Mathf.Pow (10, Digit);
			// Picks the decimal place given by Digit: for a score of 4572 and Digit 2, 4572 / 100
			// = 45 and 45 % 10 = 5.
			var number = (score / divide) % 10;
			anim.SetInteger (NumberHash, number);
		}
	}
	
	private int NumberHash = Animator.StringToHash ("Number");

	void Start ()
	{
		anim = GetComponent<Animator> ();
		manager = transform.parent.GetComponent<IScoreManager> ();
	}
	
	void Update ()
	{
		if (manager != null && manager.Score != score)
		{
			Score = manager.Score;
		}
	}
}
