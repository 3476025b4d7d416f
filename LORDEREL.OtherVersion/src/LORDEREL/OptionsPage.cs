/*
 * Options page whose handlers pass UI values straight to the localization and audio settings.
 */
using I2.Loc;
using Pearl.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LORDEREL
{
	#region Specific Options Page : HUD

	public class OptionsPage : Pearl.UI.GenericPage
	{
		#region Abstract Methods

		protected override void Start()
		{
			base.Start();
		}
		#endregion
		
		#region Public Methods

		public void ChangeLanguage(string current)
		{
			LocalizationManager.CurrentLanguage = current;
		}
		
		/// <summary>
		/// Slider values are forwarded unchanged, so the slider's own range sets the volume range.
		/// </summary>
		public void ChangeSliderMusicVolume(float current)
		{
			AudioManager.MusicVolume = current;
		}
		public void ChangeSliderEffectsVolume(float current)
		{
			AudioManager.SfxVolume = current;
		}
		public void ChangeSliderVoiceVolume(float current)
		{
			AudioManager.VoiceVolume = current;
		}

		/// <summary>
		/// Adds nothing to the GenericPage back navigation.
		/// </summary>
		public override void Back()
		{
			base.Back();
		}
		
		#endregion
	}

	#endregion
}
