/*
 * Plays announcer clips for events raised by the shared GameManager, subscribing to them in Start,
 * so GameManager.SharedInstance must already be set by then. Each handler checks that the
 * AudioSource and its clip are assigned before calling PlayOneShot. A running count of head shots
 * picks an escalating clip. The count is reset by OnShot, level start, level end and game over.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class GameAudio : MonoBehaviour {
	
	
	private GameManager manager;
	private AudioSource gameAudio;
	
	public AudioClip roundStart;
	public AudioClip roundEnd;
	
	public AudioClip levelStart;
	public AudioClip levelEnd;
	
	public AudioClip gameOver;
	
	public AudioClip headShotClip;
	public AudioClip doubleKillClip;
	public AudioClip tripleKillClip;
	public AudioClip multiKillClip;
	public AudioClip killingSpreeClip;
	public AudioClip godLikeClip;
	
	public AudioClip flawlessVictory;
	
	public AudioClip topScore;
	public float topScoreDelay = 1.5f;

	/// <summary>
	/// Head shots since the last reset; it is read only by the switch in Manager_OnHeadShot.
	/// </summary>
	private int headShotCounter;
	
	void Start()
	{
		manager = GameManager.SharedInstance;
		gameAudio = GetComponent<AudioSource> ();
		
		manager.OnShot += Manager_OnShot;
		manager.OnHeadShot += Manager_OnHeadShot;
		
		manager.OnStartRound += Manager_OnStartRound;
		manager.OnEndRound += Manager_OnEndRound;
		
		manager.OnStartLevel += Manager_OnStartLevel;
		manager.OnEndLevel += Manager_OnEndLevel;
		
		manager.OnGameOver += Manager_OnGameOve;
		manager.OnTopScore += Manager_OnTopScore;
	}
	
	void Manager_OnShot (object sender, DuckEventArgs e)
	{
		headShotCounter = 0;
	}
	
	void Manager_OnHeadShot (object sender, DuckEventArgs e)
	{
		if (gameAudio && headShotClip)
		{
			++headShotCounter;
			// The count picks the clip: the 3rd head shot plays tripleKillClip, the 4th to 6th
			// play multiKillClip, the 10th plays godLikeClip, and the 11th and later play nothing
			// until a reset.
			switch (headShotCounter)
			{
			case 1:
				gameAudio.PlayOneShot (headShotClip);
				break;
			case 2:
				gameAudio.PlayOneShot (doubleKillClip);
				break;
			case 3:
				gameAudio.PlayOneShot (tripleKillClip);
				break;
			case 4: case 5: case 6:
				gameAudio.PlayOneShot (multiKillClip);
				break;
			case 7: case 8: case 9:
				gameAudio.PlayOneShot (killingSpreeClip);
				break;
			case 10:
				gameAudio.PlayOneShot (godLikeClip);
				break;
			default:
				break;
			}
		}
	}
	
	void Manager_OnTopScore (object sender, GameEventArgs e)
	{
		// Invoke calls Winner by name after topScoreDelay seconds, so renaming Winner stops the
		// clip without any compile error.
		Invoke ("Winner", topScoreDelay);
	}
	
	void Winner()
	{
		if (gameAudio && topScore) gameAudio.PlayOneShot(topScore);
	}
	
	void Manager_OnStartRound (object sender, GameEventArgs e)
	{
		if (gameAudio && roundStart) gameAudio.PlayOneShot (roundStart);
	}
	
	void Manager_OnEndRound (object sender, GameEventArgs e)
	{
		// The flawless clip plays only when the dead ducks in the whole level reach ducksPerLevel
		// (all 10). Any other round end plays the normal clip.
		if (manager.levelDucksDead >= GameManager.SharedInstance.ducksPerLevel)
		{
			if (gameAudio && flawlessVictory) gameAudio.PlayOneShot (flawlessVictory);
		}
		else
		{
			if (gameAudio && roundEnd) gameAudio.PlayOneShot (roundEnd);
		}
	}
	
	void Manager_OnStartLevel (object sender, GameEventArgs e)
	{
		headShotCounter = 0;
		if (gameAudio && levelStart) gameAudio.PlayOneShot (levelStart);
	}
	
	void Manager_OnEndLevel (object sender, GameEventArgs e)
	{
		headShotCounter = 0;
		if (gameAudio && levelEnd) gameAudio.PlayOneShot (levelEnd);
	}
	
	void Manager_OnGameOve (object sender, GameEventArgs e)
	{
		headShotCounter = 0;
		if (gameAudio && gameOver) gameAudio.PlayOneShot (gameOver);
	}

}
