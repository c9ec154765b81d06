/*
 * Animates one duck icon in the level tally. Each frame it asks the parent ScoreDucksManager
 * whether the level duck at index is active or shot. It sets the Activated and Scored animator
 * bools only when a value changes, so the animator is not driven every frame.
 */
using UnityEngine;

public class ScoreDuckManager : MonoBehaviour {
	
	public int index;
	
	private ScoreDucksManager manager;
	private Animator anim;
	private bool isShot;
	private bool isActive;

	private int scoredHash = Animator.StringToHash ("Scored");
	private int activatedHash = Animator.StringToHash ("Activated");
		
	void Start ()
	{
		manager = transform.parent.GetComponent<ScoreDucksManager> ();
		anim = GetComponent<Animator> ();
	}
	
	void Update ()
	{
		var active = manager.IsActive (index);
		if (isActive != active)
		{
			isActive = active;
			anim.SetBool (activatedHash, isActive);
		}
		
		var shot = manager.IsShot (index);
		if (isShot  != shot)
		{
			isShot = shot;
			anim.SetBool (scoredHash, isShot);
		}
	}
}
