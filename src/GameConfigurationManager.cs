using System;
using UnityEngine;

/// <summary>
/// The game's configured assets (the audio clips).
/// </summary>
public class GameConfigurationManager : Singleton<GameConfigurationManager>
{
    /// <summary>Clips played in turn: each Next gives the following one, back to the first after the last.</summary>
    [Serializable]
    public class ClipPlaylist
    {
        public AudioClip[] clips = new AudioClip[0];

        private int m_next;

        /// <summary>The next clip in turn, or null when there are none.</summary>
        public AudioClip Next()
        {
            if (clips == null || clips.Length == 0)
                return null;
            AudioClip clip = clips[m_next % clips.Length];
            m_next = (m_next + 1) % clips.Length;
            return clip;
        }
    }

    [Serializable]
    public class AudioConfiguration
    {
        public ClipPlaylist Toys = new ClipPlaylist();
    }

    public AudioConfiguration Audio = new AudioConfiguration();
}
