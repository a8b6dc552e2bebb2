/*
 * Spreads clips across a pool of audio sources in turn, so new sounds don't cut off earlier ones.
 */
using UnityEngine;

[System.Serializable]
public class AudioSourceCollection
{
    public AudioSource[] sources;
    int currentIndex = 0;

    public void PlayClip(AudioClip clip)
    {
        // Pre-increment: with three sources the order is 1, 2, 0.
        AudioSource source = sources[(++currentIndex) % sources.Length];
        AudioManager.PlayClipFromSource(clip, source);
    }

    public void PauseClips(bool pause = true)
    {
        for (int i = 0; i < sources.Length; i++)
        {
            AudioManager.PauseAudioSource(sources[i], pause);
        }
    }
}
