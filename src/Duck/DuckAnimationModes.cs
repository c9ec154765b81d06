/*
 * Turns a duck's DuckManager events into animator triggers: body and head shots both fire Shot,
 * death fires Dead and exiting fires Exiting. Each frame while the duck is happy, it also copies
 * the manager's isHorizontal into the IsHorizontal bool. Once the duck is shot, that bool stays at
 * its last value.
 */
using UnityEngine;

public class DuckAnimationModes : MonoBehaviour
{
    private DuckManager manager;
    private Animator anim;

    /// <summary>
    /// Parameter names are hashed once per instance so each animator call skips the string lookup.
    /// </summary>
    private int isHorizontalHash = Animator.StringToHash("IsHorizontal");
    private int shotHash = Animator.StringToHash("Shot");
    private int deadHash = Animator.StringToHash("Dead");
    private int exitingHash = Animator.StringToHash("Exiting");

    // Use this for initialization
    void Start()
    {
        manager = GetComponent<DuckManager>();
        anim = GetComponent<Animator>();
        manager.OnShot += Manager_OnShot;
        manager.OnHeadShot += Manager_OnShot;
        manager.OnDead += Manager_OnDead;
        manager.OnExiting += Manager_OnExiting;
    }

    private void Manager_OnShot(object sender, DuckEventArgs e)
    {
        anim.SetTrigger(shotHash);
    }

    private void Manager_OnDead(object sender, DuckEventArgs e)
    {
        anim.SetTrigger(deadHash);
    }

    private void Manager_OnExiting(object sender, DuckEventArgs e)
    {
        anim.SetTrigger(exitingHash);
    }

    // Update is called once per frame
    void Update()
    {
        if (manager.isHappy)
        {
            anim.SetBool(isHorizontalHash, manager.isHorizontal);
        }
    }
}
