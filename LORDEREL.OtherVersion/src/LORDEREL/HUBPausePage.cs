/*
 * Hub pause page. Back and ReturnMenu pop the page's types stack and, once the stack is empty,
 * reset the HUB widget panel. Restart unpauses the game, reloads the current level and restores
 * the default card type on the card panel.
 */
using System;
using LORDEREL.UI;
using I2.Loc;
using Pearl;
using Pearl.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.SocialPlatforms;
using static System.StringComparison;

namespace LORDEREL
{
	#region Specific Pause Page : HUB

	public class HUBPausePage : Pearl.UI.GenericPage
	{
		#region Abstract Methods

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		public override void Back()
		{
			// When this pop empties the stack, the HUD is hidden and shown again before the page
			// goes back.
			types.Pop();
			if (types.Count <= 0)
			{
				GeneralUIManager.GetWidget<HUBWidgetPanelUI>().HideHUD(false);
				GeneralUIManager.GetWidget<HUBWidgetPanelUI>().ShowHUD(true);
				base.Back();
			}
			else
			{
				base.Back();
			}
		}

		#endregion

		public void ReturnMenu()
		{
			GeneralUIManager.GetWidget<HUBWidgetPanelUI>().HideHUD();
			GeneralUIManager.GetWidget<HUBWidgetPanelUI>().ShowHUD(true, false);
			LevelManager.Instance.Unpause();
			// The coroutine runs on this page, so it stops if the page's GameObject is disabled or
			// destroyed.
			StartCoroutine(LevelManager.Instance.ReturnToMenu());
			types.Pop();
			if (types.Count <= 0)
			{
				GeneralUIManager.GetWidget<HUBWidgetPanelUI>().HideHUD(false);
			}
		}

		public void Restart()
		{
			LevelManager.Instance.Unpause();
			LevelManager.Instance.ReturnActualLevel();
			CardUIManager.SetDefaultTypeCards(GeneralUIManager.GetWidget<CardWidgetPanelUI>());
		}
	}

	#endregion
}
