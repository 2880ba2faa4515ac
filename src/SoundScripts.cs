/*
 * Plays an animal clip once on its own audio source; the fields hold one clip per animal.
 */
using UnityEngine;

public class SoundScripts : Singleton<SoundScripts>
{
    public AudioSource audioSource;
    public AudioClip Tiger;
    public AudioClip Wolf;
    public AudioClip Lion;
    public AudioClip Panther;
    public AudioClip Cheetah;

    public void PlaySounds(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }
}
