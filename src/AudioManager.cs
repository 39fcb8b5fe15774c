/*
 * Plays looping background music with a fade-in, and voice clips per character, on this
 * GameObject. One AudioSource is added on Awake for the music; each VoiceOverCharacterSource gets
 * its own AudioSource, made on first use and then reused. The music volume follows
 * AudioProperties: the fade ramps toward its MusicVolume, and the MusicVolumeChanged event sets
 * the volume directly until the handler is removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The background music and the characters' voices.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private AudioSource m_backgroundSource;

    private AudioProperties m_properties;

    private Coroutine m_fade;

    private readonly Dictionary<VoiceOverCharacterSource, AudioSource> m_voiceSources = new Dictionary<VoiceOverCharacterSource, AudioSource>();

    public static AudioManager GetInstance()
    {
        return FindObjectOfType<AudioManager>();
    }

    private void Awake()
    {
        m_backgroundSource = gameObject.AddComponent<AudioSource>();
        m_properties = AudioProperties.Instance;
        m_properties.MusicVolumeChanged += OnMusicVolumeChanged;
    }

    private void OnDestroy()
    {
        if (m_properties != null)
            m_properties.MusicVolumeChanged -= OnMusicVolumeChanged;
    }

    private void OnMusicVolumeChanged(float volume)
    {
        m_backgroundSource.volume = volume;
    }

    /// <summary>Switches the looping background music to clip, fading it in to the music volume over fadeTime seconds.</summary>
    public void PlayBackgroundSound(AudioClip clip, float fadeTime)
    {
        if (clip == null)
            return;
        // The running fade is stopped first, so an earlier fade cannot keep raising the volume of
        // the new clip.
        if (m_fade != null)
            StopCoroutine(m_fade);
        m_backgroundSource.Stop();
        m_backgroundSource.clip = clip;
        m_backgroundSource.loop = true;
        m_backgroundSource.volume = 0;
        m_backgroundSource.Play();
        m_fade = StartCoroutine(FadeInBackground(fadeTime));
    }

    private IEnumerator FadeInBackground(float fadeTime)
    {
        // Each frame the volume is the elapsed fraction times MusicVolume: with fadeTime 2 and
        // MusicVolume 0.8, at t = 0.5 it is 0.2. A fadeTime of 0 or less skips the loop and sets
        // full volume at once.
        for (float t = 0; t < fadeTime; t += Time.deltaTime)
        {
            m_backgroundSource.volume = t / fadeTime * m_properties.MusicVolume;
            yield return null;
        }
        m_backgroundSource.volume = m_properties.MusicVolume;
    }

    /// <summary>Plays clip in the voice of source after delay seconds.</summary>
    public void PlayVoice(AudioClip clip, float delay, VoiceOverCharacterSource source)
    {
        if (clip == null)
            return;
        AudioSource voice;
        if (!m_voiceSources.TryGetValue(source, out voice))
        {
            voice = gameObject.AddComponent<AudioSource>();
            m_voiceSources[source] = voice;
        }
        StartCoroutine(PlayVoiceDelayed(voice, clip, delay));
    }

    private IEnumerator PlayVoiceDelayed(AudioSource voice, AudioClip clip, float delay)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);
        voice.clip = clip;
        voice.Play();
    }
}
