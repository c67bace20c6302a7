using UnityEngine;

/// <summary>
/// Plays the game's sounds once through its AudioSource: clip n by index, or the clip a SoundTypes
/// value names.
/// </summary>
public class SoundsManager : MonoBehaviour
{
    public static SoundsManager instance;

    public enum SoundTypes
    {
        costIncrease = 0
    }

    public AudioSource audioSource;
    public AudioClip[] clips;

    void Awake()
    {
        instance = this;
    }

    public void play(int clipIndex)
    {
        audioSource.PlayOneShot(clips[clipIndex]);
    }

    public void play(SoundTypes soundType)
    {
        play((int)soundType);
    }
}
