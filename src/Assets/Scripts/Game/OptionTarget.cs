/*
 * A menu option that spins when zapped. Through PlayNewGame, it starts a game on the shared
 * GameManager with the duck count chosen by optionIndex. Hit only plays the Rotate360 trigger and
 * does not start a game itself.
 */
using UnityEngine;

public class OptionTarget : MonoBehaviour, IZapperTarget
{
    public int optionIndex = 0;
    private Animator anim;
    private GameManager manager;

    // Use this for initialization
    void Start()
    {
        manager = GameManager.SharedInstance;
        anim = GetComponent<Animator>();
    }

    public void Hit(RaycastHit hit)
    {
        if (anim != null)
        {
            anim.SetTrigger("Rotate360");
        }
    }

    public void PlayNewGame()
    {

        // 1 selects two ducks, 2 selects three, and 0 or any other value falls back to one duck.
        switch (optionIndex)
        {
            case 1:
                manager.Play2Ducks();
                break;
            case 2:
                manager.Play3Ducks();
                break;
            default:
                manager.Play1Duck();
                break;
        }
    }
}
