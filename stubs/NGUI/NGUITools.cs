// Stand-in for the NGUI UI library: NGUITools.PlaySound. Plays the clip on one shared AudioSource
// (recreated if a scene change destroyed it); no sound is produced.
using UnityEngine;

public static class NGUITools
{
    private static AudioSource sSource;

    /// <summary>Returns the AudioSource playing the clip, or null when there is no clip.</summary>
    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        if (clip == null) return null;
        if (sSource == null)
        {
            sSource = new GameObject("NGUITools.PlaySound").AddComponent<AudioSource>();
        }
        sSource.clip = clip;
        sSource.volume = volume;
        sSource.Play();
        return sSource;
    }
}
