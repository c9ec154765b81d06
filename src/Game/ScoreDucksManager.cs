/*
 * Passes GameManager's index-based level-duck states to the tally icons; an index past the
 * registered ducks reads false.
 */
using UnityEngine;

public class ScoreDucksManager : MonoBehaviour {
	
	private GameManager manager;
	
	void Start () {
		manager = GameManager.SharedInstance;
	}
	
	public bool IsShot (int index)
	{
		return manager.IsLevelDuckShot (index);
	}
	
	public bool IsActive (int index)
	{
		return manager.IsLevelDuckActive (index);
	}

}
