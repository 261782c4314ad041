using UnityEngine;

/// <summary>
/// Plays clips by name from Resources through the AudioSource beside it. Guns and the dash reach it
/// through the static PlaySound.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static AudioSource audioSrc;

    void Awake()
    {
        audioSrc = GetComponent<AudioSource>();
    }

    public static void PlaySound(string clip)
    {
        audioSrc.PlayOneShot(Resources.Load(clip, typeof(AudioClip)) as AudioClip);
    }
}
