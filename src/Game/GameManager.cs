/*
 * Holds the game state (level, round, bullets, score, top score) in a static SharedInstance that
 * other components read and subscribe to. Update copies Time.fixedTime and drives play by
 * deadlines: RoundEndTime, NextRoundTime and NextLevelTime are zero when unset, and each step runs
 * once its time has passed. NextLevel raises the level, empties the level duck list and starts a
 * round. NextRound refills bullets, sets the round timeout and asks DuckSpawn for ducks.
 * DuckManagers passed to Add are tracked in a round list and a level list, and their shot events
 * are raised again from here. RoundEnd sends happy ducks off, and RoundOrLevelEnd either schedules
 * the next round or ends the level, where missing the kill quota calls GameOver.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Event payload that carries the raising GameManager, so handlers can read counts and positions
/// from it.
/// </summary>
public class GameEventArgs : System.EventArgs
{
	public GameEventArgs(GameManager manager)
	{
		Manager = manager;
	}
	
	public GameManager Manager
	{
		get;
		private set;
	}
}

public class GameManager : MonoBehaviour {

	public int level;
	public int round;
	public int score;
	public int topScore;
	
	public float fixedTime;
	
	public Material skyBoxNormal;
	public Material skyBoxHappy;
	public Color fogNormal;
	public Color fogHappy;
	
	/// <summary>
	/// Ducks per round, indexed by level - 1 and clamped at both ends: levels 1–10 give 1, 11–20
	/// give 2, and 21 and above give 3.
	/// </summary>
	int[] ducksPerRoundPerLevel = new int[] {
		1,  1,  1,  1,  1, 	1,  1,  1,  1,  1,
		2,  2,  2,  2,  2,	2,  2,  2,  2,  2, 
		3
	};
	
	/// <summary>
	/// Dead ducks a level needs to avoid game over, indexed the same way; levels 31 and above reuse
	/// the last entry, 10.
	/// </summary>
	int[] duckQuotaPerLevel = new int[] {
		4, 5, 6, 7, 8, 9, 9, 9, 10, 10,
		4, 5, 6, 7, 8, 9, 9, 9, 10, 10,
		4, 5, 6, 7, 8, 9, 9, 9, 9, 9,
		10
	};
	
	public int duckSpeedLevelDeadZone = 30;
	private readonly float duckSpeedLevelMult = 0.1f;
	private float duckSpeedMultLimit = 10f;
	
	public readonly int bulletsPerRound = 3;
	public readonly int ducksPerLevel = 10;
	
	public float roundTimeout = 10f;
	public float roundInterval = 2f;
	public float bulletTimeout = 2f;
	
	public float deadDucksendOfRoundDelay = 0.5f;
	
	private int bullets_ = 3;
	
	public int roundDucksCountForLevel
	{
		get
		{
			int index = Mathf.Max(0, Mathf.Min(level - 1, ducksPerRoundPerLevel.Count() - 1));
			return ducksPerRoundPerLevel[index];
		}
	}
	
	public int duckQuotaForLevel
	{
		get
		{
			int index = Mathf.Max(0, Mathf.Min(level - 1, duckQuotaPerLevel.Count() - 1));
			return duckQuotaPerLevel[index];
		}
	}
	
	public float duckSpeedForLevel
	{
		get
		{
			// The multiplier stays 1 up to level 30, then grows 0.1 per level up to a cap of 10:
			// level 40 gives 1 + 10 × 0.1 = 2.
			return Mathf.Max(1f, Mathf.Min(this.duckSpeedMultLimit, 1f + (level - duckSpeedLevelDeadZone) * this.duckSpeedLevelMult));
		}
	}

	private DuckSpawn duckSpawn;
	private DogSpawn dogSpawn;
	
	
	
	private float fixedDeltaTime = 0.02f;
	
	public int roundDucksSpawn
	{
		get
		{
			return roundDuckManagers.Count();
		}
	}
	
	public int roundDucksHappy
	{
		get
		{
			return roundDuckManagers.Where (v => v.isHappy).Count();
		}
	}
	
	public int roundDucksDead
	{
		get
		{
			return roundDuckManagers.Where (v => v.isDead).Count();
		}
	}
	
	public int levelDucksSpawn
	{
		get
		{
			return levelDuckManagers.Count();
		}
	}
	
	public int levelDucksHappy
	{
		get
		{
			return levelDuckManagers.Where (v => v.isHappy).Count();
		}
	}
	
	public int levelDucksDead
	{
		get
		{
			return levelDuckManagers.Where (v => v.isDead).Count();
		}
	}
	
	public List<DuckManager> roundDuckManagers = new List<DuckManager>();
	public List<DuckManager> levelDuckManagers = new List<DuckManager>();
	
	public int bullets
	{
		get
		{
			// Outside a game the full round allowance is reported, so displays show 3 bullets
			// before play starts.
			return IsGameActive ? bullets_ : bulletsPerRound;
		}
		set
		{
			if (bullets_ != value)
			{
				bullets_ = value;
				if (OnBullets != null) OnBullets (this, new GameEventArgs (this));
				// Running out of bullets cuts the round to end bulletTimeout from now, but only
				// when more time than that remains. With 7 s left the round now ends in 2 s; with
				// 1.5 s left, or no round running, the end time is unchanged.
				if (bullets_ <= 0 && RoundRemainingTime > bulletTimeout)
				{
					RoundEndTime = fixedTime + Mathf.Min (bulletTimeout, RoundRemainingTime);
				}
			}
		}
	}
	
	public float InitTime
	{
		get;
		private set;
	}
	
	public float InitRemainingTime
	{
		get
		{
			// A zero timestamp means unset and gives 0, as in the other *RemainingTime properties,
			// so Update acts only on a deadline that is set and has gone negative.
			return InitTime == 0 ? 0 : InitTime - fixedTime;
		}
	}
	
	public float RoundBeginTime
	{
		get;
		private set;
	}
	
	public float RoundEndTime
	{
		get;
		private set;
	}
	
	public float RoundRunningTime
	{
		get
		{
			return RoundBeginTime == 0 ? 0 : fixedTime - RoundBeginTime;
		}
	}
	
	public float RoundRemainingTime
	{
		get
		{
			return RoundEndTime == 0 ? 0 : RoundEndTime - fixedTime;
		}
	}
	
	public float NextRoundTime
	{
		get;
		private set;
	}
	
	public float NextRoundRemainingTime
	{
		get
		{
			return NextRoundTime == 0f ? 0 : NextRoundTime - fixedTime;
		}
	}
	
	public float NextLevelTime
	{
		get;
		private set;
	}
	
	public float NextLevelRemainingTime
	{
		get
		{
			return NextLevelTime == 0f ? 0 : NextLevelTime - fixedTime;
		}
	}
	
	public bool IsGameActive
	{
		get;
		private set;
	}
	
	public Vector3 lastDeadDuckPosition = Vector3.zero;
	
	public static GameManager SharedInstance
	{
		get;
		private set;
	}
	
	public void Awake ()
	{
		Debug.Log ("GameManager awake !!!");
		this.fixedDeltaTime = Time.fixedDeltaTime;
		this.fixedTime = Time.fixedTime;
		// Only the first GameManager to wake becomes SharedInstance. Other components read it in
		// their Start, which Unity runs after every Awake.
		if (SharedInstance == null)
		{
			SharedInstance = this;
		}
	}
	
	// Use this for initialization
	public void Start () {
		IsGameActive = false;
		duckSpawn = GetComponent<DuckSpawn> ();
		dogSpawn = GetComponent<DogSpawn> ();
		fixedTime = Time.fixedTime;
		RoundBeginTime = 0;
		RoundEndTime = 0;
		// With InitTime fixed at 1, Update calls Init on every frame once fixed time passes one
		// second, because nothing resets InitTime.
		InitTime = 1;
	}
	
	// Update is called once per frame
	void Update () {
		// fixedTime is refreshed first, so every deadline check below uses the same time.
		fixedTime = Time.fixedTime;
		if (InitRemainingTime < 0) Init ();
		if (RoundRemainingTime < 0) RoundEnd ();
		if (NextRoundRemainingTime < 0) NextRound ();
		if (NextLevelRemainingTime < 0) NextLevel ();
	}
	
	public event System.EventHandler<GameEventArgs> OnStartRound;
	public event System.EventHandler<GameEventArgs> OnStartLevel;
	public event System.EventHandler<GameEventArgs> OnEndRound;
	public event System.EventHandler<GameEventArgs> OnEndLevel;
	
	public event System.EventHandler<GameEventArgs> OnBullets;
	
	public event System.EventHandler<GameEventArgs> OnNewGame;
	public event System.EventHandler<GameEventArgs> OnGameOver;
	public event System.EventHandler<GameEventArgs> OnTopScore;
	
	public event System.EventHandler<DuckEventArgs> OnShot;
	public event System.EventHandler<DuckEventArgs> OnHeadShot;
	
	public void Init ()
	{
		// The in-memory topScore is the default when nothing has been saved.
		topScore = PlayerPrefs.GetInt ("TopScore", topScore);
	}
	
	public void Play1Duck ()
	{
		Debug.Log ("Play Game A 1 Duck");
		if (IsGameActive) return;
		level = 0;
		NewGame ();
	}
	
	public void Play2Ducks ()
	{
		Debug.Log ("Play Game B 2 Ducks");
		if (IsGameActive) return;
		// The starting level is one below the first level played, because NextLevel increments it
		// before the first round: 10 becomes level 11, the first two-duck level.
		level = 10;
		NewGame ();
	}
	
	public void Play3Ducks ()
	{
		Debug.Log ("Play Game C 3 Ducks");
		if (IsGameActive) return;
		level = 20;
		NewGame ();
	}
	
	public void NewGame ()
	{
		IsGameActive = true;
		this.score = 0;
		this.round = 0;
		bullets = 0;
		
		NormalSky ();
		
		if (this.OnNewGame != null) this.OnNewGame (this, new GameEventArgs (this));
		
		Debug.Log ("Dog spawn");
		dogSpawn.Spawn ();
	}
	
	public void GameOver ()
	{
		IsGameActive = false;
		
		HappySky ();
		
		// The new best is saved to PlayerPrefs, and OnTopScore fires before OnGameOver.
		if (score > topScore)
		{
			topScore = score;
			PlayerPrefs.SetInt ("TopScore", topScore);
			if (OnTopScore != null) OnTopScore (this, new GameEventArgs (this));
		}
		if (OnGameOver != null) OnGameOver (this, new GameEventArgs (this));
	}
	
	public void NextLevel ()
	{
		NextLevelTime = 0;
		
		//new level
		level ++;
		
		// Clearing the list also lets the NextRound call below pass its ten-duck check instead of
		// rolling over into another level.
		levelDuckManagers.Clear ();
		
		if (OnStartLevel != null) OnStartLevel (this, new GameEventArgs (this));
		
		NextRound ();
	}
	
	public void LevelEnd ()
	{
		// Sorting by isDead (false first) and then reversing puts dead ducks at the front, which
		// is the order the index-based IsLevelDuck* queries report.
		levelDuckManagers.Sort ((a, b) => a.isDead.CompareTo (b.isDead));
		levelDuckManagers.Reverse ();
		
		if (OnEndLevel != null) OnEndLevel (this, new GameEventArgs (this));
		// Example: level 1 needs 4 kills, so 3 dead of the 10 ends the game, while 4 or more
		// schedules the next level after roundInterval.
		if (levelDucksDead < duckQuotaForLevel)
		{
			GameOver ();
		}
		else
		{
			NextLevelTime = fixedTime + roundInterval;
		}
	}
	
	public void NextRound ()
	{
		NextRoundTime = 0;
		
		lastDeadDuckPosition = Vector3.zero;
		
		// A level holds ducksPerLevel ducks; once ten have been registered, the round rolls over
		// into a new level.
		if (levelDuckManagers.Count >= ducksPerLevel)
		{
			NextLevel();
			return;
		}
		
		roundDuckManagers.Clear ();
		NormalSky ();
		
		RoundEndTime = fixedTime + roundTimeout;
		
		++round;
		bullets = bulletsPerRound;
		
		if (OnStartRound != null) OnStartRound (this, new GameEventArgs (this));
		
		var ducks = roundDucksCountForLevel;
		// Spawns the level's per-round count, but never more than the level has left and never
		// fewer than 1: at level 15 with 9 ducks registered, min(2, 10 - 9) = 1.
		var need = Mathf.Max (1, Mathf.Min (ducks, ducksPerLevel - levelDuckManagers.Count));
		duckSpawn.Spawn (need, 0.5f * Mathf.Max (0, level-1));
	}
	
	public void RoundEnd ()
	{
		// Cleared first so that Update does not call RoundEnd again.
		RoundEndTime = 0;
		
		var happyDucks = roundDuckManagers.Where (m => m.isHappy);
		var happyDucksCount = happyDucks.Count ();
		
		foreach (var duck in happyDucks)
		{
			duck.Exiting ();
		}
		
		// If every duck of the round escaped, or none were registered, the sky turns happy.
		if (roundDuckManagers.Count == happyDucksCount)
		{
			HappySky ();
		}
		
		if (OnEndRound != null) OnEndRound (this, new GameEventArgs (this));
		RoundOrLevelEnd ();
	}
	
	public void RoundOrLevelEnd ()
	{
		if (levelDuckManagers.Count >= ducksPerLevel)
		{
			LevelEnd ();
		}
		else
		{
			NextRoundTime = fixedTime + roundInterval;
		}
	}

	public void Add (DuckManager dm)
	{
		// Each duck counts in both lists, and its shot events are raised again with the manager as
		// sender.
		dm.OnHeadShot += Dm_OnHeadShot;
		dm.OnShot += Dm_OnShot;
		roundDuckManagers.Add (dm);
		levelDuckManagers.Add (dm);
	}

	void Dm_OnShot (object sender, DuckEventArgs e)
	{
		if (OnShot != null) OnShot (this, e);
	}
	
	void Dm_OnHeadShot (object sender, DuckEventArgs e)
	{
		if (OnHeadShot != null) OnHeadShot (this, e);
	}

	public void Remove (DuckManager dm)
	{
		dm.OnHeadShot -= Dm_OnHeadShot;
		// The downed duck's position is kept so the dog can be placed there at round end.
		if (dm.isDown) { lastDeadDuckPosition = dm.transform.position; }
		// When no duck of the round is still active and this one died, a running round is cut to
		// end after deadDucksendOfRoundDelay. The duck stays in both lists, so the counts still
		// include it.
		if (roundDuckManagers.Where (v => v.isActive).ToList().Count == 0)
		{
			if (dm.isDead && RoundEndTime != 0)
			{
				RoundEndTime = fixedTime + deadDucksendOfRoundDelay;
			}
		}
	}
	
	public bool IsLevelDuckActive (int index)
	{
		// An index past the registered ducks reads as false, so tally slots for ducks not yet
		// spawned stay off.
		if (index < levelDuckManagers.Count)
		{
			var d = levelDuckManagers [index];
			return d.isActive; 
		}
		return false;
	}
	
	public bool IsLevelDuckShot (int index)
	{
		if (index < levelDuckManagers.Count)
		{
			var d = levelDuckManagers [index];
			return d.isShot; 
		}
		return false;
	}

	public bool IsLevelDuckDead (int index)
	{
		if (index < levelDuckManagers.Count)
		{
			var d = levelDuckManagers [index];
			return d.isDead; 
		}
		return false;
	}
	
	public bool IsLevelDuckHappy (int index)
	{
		if (index < levelDuckManagers.Count)
		{
			var d = levelDuckManagers [index];
			return d.isHappy; 
		}
		return false;
	}

	private void HappySky ()
	{
		// The happy sky shows escapes and game over; NormalSky restores the normal one at each new
		// game and round.
		RenderSettings.skybox = skyBoxHappy;
		RenderSettings.fogColor = fogHappy;
	}
	
	private void NormalSky ()
	{
		RenderSettings.skybox = skyBoxNormal;
		RenderSettings.fogColor = fogNormal;
	}

}
