/*
 * Game sounds on three sources. Short effects play as overlapping one-shots on sfxSource, while
 * the music and the ending-time warning play and stop on their own sources.
 */
using UnityEngine;

public class SoundsMan : Singleton<SoundsMan>
{
    public enum SFXType
    {
        Click, Go
    }

    public AudioSource sfxSource;
    // Holds the in-game music clip.
    public AudioSource musicSource;
    public AudioSource endingTimeSource;
    // By SFXType.
    public AudioClip[] sfxClips;
    public AudioClip metersOkClip;
    public AudioClip checkpointClip;

    public void PlaySFX(SFXType type)
    {
        // The enum value is the array index: Go plays sfxClips[1].
        sfxSource.PlayOneShot(sfxClips[(int)type]);
    }

    public void PlayMetersOk()
    {
        sfxSource.PlayOneShot(metersOkClip);
    }

    public void PlayCheckpointSound()
    {
        sfxSource.PlayOneShot(checkpointClip);
    }

    public void StopEndingTimeSound()
    {
        endingTimeSource.Stop();
    }

    public bool IsInGameMusicPlaying()
    {
        return musicSource.isPlaying;
    }

    public void PlayInGameMusic()
    {
        musicSource.Play();
    }
}
