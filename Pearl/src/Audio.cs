using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pearl.Audio
{
    public enum ChannelDeafultEnum
    {
        Music,
        Effect,
        Voice
    }

    public enum UIAudioStateEnum
    {
        Back
    }

    /// <summary>
    /// The volume of each channel, from 0 to 1; until it is set, the one the options saved, else full.
    /// </summary>
    public static class AudioManager
    {
        private static readonly Dictionary<ChannelDeafultEnum, float> Volumes = new Dictionary<ChannelDeafultEnum, float>();

        internal static string PrefsKey(ChannelDeafultEnum channel) => "volume" + channel;

        /// <summary>
        /// The volume from 0 to 1 when normalized, else in decibels.
        /// </summary>
        public static float GetMixerVolume(ChannelDeafultEnum channel, bool normalized)
        {
            if (!Volumes.TryGetValue(channel, out float volume))
            {
                volume = PlayerPrefs.GetFloat(PrefsKey(channel), 1f);
            }

            return normalized ? volume : 20f * (float)Math.Log10(Math.Max(volume, 0.0001f));
        }

        public static void SetMixerVolume(ChannelDeafultEnum channel, float volume)
        {
            Volumes[channel] = Math.Clamp(volume, 0f, 1f);
        }
    }

    public static class AudioUI
    {
        private static AudioSource _source;

        /// <summary>
        /// Plays the sound of a UI state; each sound is a blank placeholder clip.
        /// </summary>
        public static void PlayAudioSound(UIAudioStateEnum state)
        {
            if (!_source)
            {
                _source = new GameObject("AudioUI").AddComponent<AudioSource>();
            }

            _source.clip = new AudioClip { name = state.ToString() };
            _source.Play();
        }
    }
}
