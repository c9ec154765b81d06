/*
 * When zapped, fires the animator's Shot trigger and ignores the hit details.
 */
using UnityEngine;

public class DogTarget : MonoBehaviour, IZapperTarget
{
    private Animator anim;
    private int shotHash = Animator.StringToHash("Shot");

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void Hit(RaycastHit hit)
    {
        anim.SetTrigger(shotHash);
    }
}
