/*
 * Options screen that connects three volume sliders and a language switch to the audio and
 * localization managers. Start loads each slider from its mixer's current volume before adding
 * listeners. After that, every slider move writes straight to its mixer channel. Leaving the page
 * through Back saves the options first.
 */
using UnityEngine;
using TMPro;
using Pearl;
using Pearl.Audio;
using Pearl.UI;
using UnityEngine.Events;
using Pearl.Events;

namespace LORDEREL
{
    public class OptionsPage : GenericPage
    {
        [Header("Options Settings")]
        [SerializeField]
        PearlSlider musicSlider;
        [SerializeField]
        PearlSlider effectsSlider;
        [SerializeField]
        PearlSlider voiceSlider;
        [SerializeField]
        PearlSwitchViewNative languageSwitch;

        protected override void Start()
        {
            base.Start();
            // If any of the four controls is unassigned, none of them is initialized or wired.
            if (musicSlider && effectsSlider && voiceSlider && languageSwitch)
            {
                // Values are set before AddListener, so loading the stored volumes does not call
                // SetMixerVolume back through these handlers.
                musicSlider.SetValue(AudioManager.GetMixerVolume(ChannelDeafultEnum.Music, true), false);
                effectsSlider.SetValue(AudioManager.GetMixerVolume(ChannelDeafultEnum.Effect, true), false);
                voiceSlider.SetValue(AudioManager.GetMixerVolume(ChannelDeafultEnum.Voice, true), false);
                musicSlider.onValueChanged.AddListener(ChangeSliderMusicVolume);
                effectsSlider.onValueChanged.AddListener(ChangeSliderEffectsVolume);
                voiceSlider.onValueChanged.AddListener(ChangeSliderVoiceVolume);
                languageSwitch.onValueChanged.AddListener(ChangeLanguage);
            }
        }

        public void ChangeLanguage(string current)
        {
            if (languageSwitch)
            {
                // The switch's string value is parsed as a SystemLanguage name.
                LocalizationManager.Language = current.ParseEnum<SystemLanguage>();
            }
        }

        public void ChangeSliderMusicVolume(float current)
        {
            AudioManager.SetMixerVolume(ChannelDeafultEnum.Music, current);
        }

        public void ChangeSliderEffectsVolume(float current)
        {
            AudioManager.SetMixerVolume(ChannelDeafultEnum.Effect, current);
        }

        public void ChangeSliderVoiceVolume(float current)
        {
            AudioManager.SetMixerVolume(ChannelDeafultEnum.Voice, current);
        }

        public override void Back()
        {
            // Saving happens before base.Back, so the values changed on this page are stored when
            // the player leaves it.
            GameManager.SaveOption();
            base.Back();
        }
    }
}
