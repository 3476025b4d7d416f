/*
 * Drives the Patreon pages. OpenPatreon opens the Patreon web page in the browser, and
 * OpenPatreonCodeUI switches to the code entry page. SendPatrenCode submits the code stored in
 * patreonCode through WebManager. Confirm, error and back all call OpenPage with the two pages in
 * the reverse order to OpenPatreonCodeUI.
 */
using NodeCanvas.Tasks.Actions;
using Pearl.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LORDEREL
{
	#region Patreon Page

	public partial class PatreonPage : Pearl.UI.GenericPage
	{	
		#region Abstract Methods
		
		protected override void OnEnable()
		{
			base.OnEnable();
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();
		}

		#endregion
		
		#region Methods
		
		public void OpenPatreon()
		{
			Application.OpenURL("https://www.patreon.com/examplecreator");
		}

		public void OpenPatreonCodeUI()
		{
			GeneralUIManager.OpenPage(patreonLogged, patreonCodePage);
		}
		
		public string PatreonCode
		{
			// Write-only. The UI sets it before SendPatrenCode runs.
			set { patreonCode = value; }
		}
		
		public void SendPatrenCode()
        {
            // The ChangeOpen button stays disabled while the request is pending and is re-enabled
            // in both callbacks, so the code cannot be sent twice at once.
            patreonCodePage.transform.Find("ChangeOpen").GetComponent<Button>().interactable = false;
            WebManager.SendPatrenCode(() =>
                {
                    SpecificSoundHelper.PlayFade("UI_Universal_Door02_Close");
                    ConfirmPateronCode();
                    patreonCodePage.transform.Find("ChangeOpen").GetComponent<Button>().interactable = true;
                }, () =>
                {
					SpecificSoundHelper.PlayFade("UI_Universal_Door01_Close");
					// On failure a different sound plays and the PatreonInvalid error is shown,
					// and the page stays on code entry.
					OnErrorAction("PatreonInvalid");
                    patreonCodePage.transform.Find("ChangeOpen").GetComponent<Button>().interactable = true;
                }, patreonCode);
        }
		
		public void ConfirmPateronCode()
		{
			GeneralUIManager.OpenPage(patreonCodePage, patreonLogged);
		}
		
		public void ErrorPatreonCode()
		{
			GeneralUIManager.OpenPage(patreonCodePage, patreonLogged);
		}
		
		public void BackPatreonCodeUI()
		{
			GeneralUIManager.OpenPage(patreonCodePage, patreonLogged);
		}
		
		#endregion
	}

	#endregion
}
