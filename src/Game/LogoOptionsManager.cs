/*
 * A component whose empty Start gives it no behaviour.
 */
using UnityEngine;

public class LogoOptionsManager : MonoBehaviour {

	void Start () 
	{
	
	}
}
