/*
 * Plays a duck's sounds through its required AudioSource in response to DuckManager events. OnKwek
 * plays a quack, OnShot a hit clip and OnDead a death clip, and OnDown stops the source. Each
 * handler checks that the source exists and is enabled, and that the clip it needs is assigned, so
 * a missing clip is simply silent.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class DuckAudio : MonoBehaviour
{

    private DuckManager manager;
    private AudioSource duckAudio;

    public AudioClip kwekClip;
    public AudioClip hitClip;
    public AudioClip deadClip;

    // Use this for initialization
    void Start()
    {
        manager = GetComponent<DuckManager>();
        duckAudio = GetComponent<AudioSource>();

        manager.OnDead += Manager_OnDead;
        manager.OnShot += Manager_OnShot;
        manager.OnDown += Manager_OnDown;
        manager.OnKwek += Manager_OnKwek;
    }

    private void Manager_OnKwek(object sender, DuckEventArgs e)
    {
        if (duckAudio && duckAudio.enabled && kwekClip)
        {
            // PlayOneShot layers the clip over any sound already playing instead of replacing it.
            duckAudio.PlayOneShot(kwekClip);
        }
    }

    private void Manager_OnShot(object sender, DuckEventArgs e)
    {
        if (duckAudio && duckAudio.enabled && hitClip)
        {
            duckAudio.PlayOneShot(hitClip);
        }
    }

    private void Manager_OnDead(object sender, DuckEventArgs e)
    {
        if (duckAudio && duckAudio.enabled && deadClip)
        {
            duckAudio.PlayOneShot(deadClip);
        }
    }

    private void Manager_OnDown(object sender, DuckEventArgs e)
    {
        if (duckAudio && duckAudio.enabled)
        {
            duckAudio.Stop();
        }
    }
}
