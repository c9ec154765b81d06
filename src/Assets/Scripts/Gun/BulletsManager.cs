/*
 * Copies the shared GameManager's bullet count into the animator's Bullets integer whenever
 * OnBullets fires, and logs each new value.
 */
using UnityEngine;

public class BulletsManager : MonoBehaviour
{
    
    private GameManager manager;
    private Animator anim;

    private int bulletsHash = Animator.StringToHash("Bullets");

	// Use this for initialization
	void Start () {
        manager = GameManager.SharedInstance;
        anim = GetComponent<Animator>();
        manager.OnBullets += UpdateBullets;
    }

    private void UpdateBullets(object sender, GameEventArgs e)
    {
        Debug.Log("Set bullets: " + e.Manager.bullets);
        anim.SetInteger(bulletsHash, e.Manager.bullets);
    }
}
