/*
 * Keeps the music volume, reading it from PlayerPrefs in Awake; each change is saved and passed to
 * MusicVolumeChanged subscribers.
 */
using System;
using UnityEngine;

public class AudioProperties : Singleton<AudioProperties>
{
    public event Action<float> MusicVolumeChanged;

    private float musicVolume;
    public float MusicVolume
    {
        get { return musicVolume; }
        set {
            // Assigning the current value skips both saving and the event.
            if (musicVolume != value) {
                musicVolume = value;
                PlayerPrefs.SetFloat("VolumeMusic", value);
                MusicVolumeChanged?.Invoke(value);
            }
        }
    }

    void Awake()
    {
        // Sets the field, not the property, so loading fires no event; defaults to 1.0 if nothing
        // is saved.
        musicVolume = PlayerPrefs.GetFloat("VolumeMusic", 1.0f);
    }
}
