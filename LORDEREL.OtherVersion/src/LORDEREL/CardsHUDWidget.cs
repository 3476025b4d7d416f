/*
 * HUD widget that listens for the cardObtain message and looks up the obtained card in the scene's
 * CardsPage list. It hides that card's second child, without the fade or particle effect that
 * CardsPage adds.
 */
using System.Collections.Generic;
using LORDEREL.UI;
using NodeCanvas.Tasks.Actions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LORDEREL
{
	#region Specific Wallet Page : HUD

	public class CardsHUDWidget : Pearl.PearlBehaviour
	{
		#region Abstract Methods

		protected override void Awake()
		{
			LORDERELConstantStrings.RegisterForMessages("cardObtain", OnCardObtain);
			base.Awake();
		}

		protected override void OnDestroy()
		{
			LORDERELConstantStrings.UnregisterForMessages("cardObtain", OnCardObtain);
			base.OnDestroy();
		}

		private void OnCardObtain(object arg1, object arg2)
		{
			if (arg1 is int id)
			{
				// CardsPage is looked up in the scene again on every message. A default
				// KeyValuePair with a null Key means that no card matched the id.
				KeyValuePair<GameObject, CardsPage.CardInfo>  card = LORDERELUtils.SearchCard(GameObject.FindObjectOfType<CardsPage>().allCards, id);
                
				// Check if the card was found and process it
				if (card.Key != null)
				{
					Debug.Log("Card found: " + card.Key.name);
                    
					// Acts only while the child is active, so a repeated message leaves the card
					// as it is.
					if (card.Key.transform.GetChild(1).gameObject.activeSelf)
					{
						card.Key.transform.GetChild(1).gameObject.SetActive(false);
					}
				}
				else
				{
					// Card with the given integer wasn't found
					Debug.Log("Card not found for id: " + id.ToString());
				}
			}
		}
		#endregion
	}

	#endregion
}
