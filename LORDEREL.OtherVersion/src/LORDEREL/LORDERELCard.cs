/*
 * Adds earned cards to the player's collection. AddCard checks that the shared manager instance is
 * a CardsSpecificManager before delegating to AddCardPee. AddCardPee saves a card the player does
 * not own yet, persists the user data and, when the overlay's current page is an
 * InfoCardOverlayPage, marks the card as earned there. UserAccountCheck gates this path and also
 * serves as a NodeCanvas condition.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LORDEREL.UI;
using Newtonsoft.Json;
using Pearl;
using Pearl.UI;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LORDEREL
{
	#region Card Abstract

	public abstract class CardAbstractManager : PearlBehaviour
	{
		public static void AddCard(int numberCard)
		{
			// Throws if no instance exists or if the instance has another type. The add itself is
			// static.
			if (Instance == null)
			{
				throw new NoNullAllowedException("CardManager isn't initialized");
			}

			if (!(Instance is CardsSpecificManager))
			{
				throw new InvalidCastException("Instance is not a CardsSpecificManager");
			}
			else
			{
				CardsSpecificManager.AddCardPee(numberCard);
			}
		}
	}

	#endregion

	#region Specific Card

	public class CardsSpecificManager : CardAbstractManager
	{
		#region Public methods and operators

		public static bool GetIstance(out CardsSpecificManager result)
		{
			if (Instance is CardsSpecificManager)
			{
				result = (CardsSpecificManager)Instance;
				return true;
			}
			else
			{
				result = null;
				return false;
			}
		}

		#endregion

		#region Instance Methods

		protected override void Start()
		{
			// Loads all stored data when the manager starts.
			StorageManager.LoadAll();
		}

		#endregion

		#region Final Public Methods

		public static void AddCardPee(int pee)
		{
			// Returns silently when accounts are in use but no card list is loaded.
			if (!UserAccountCheck.Check(true))
			{
				return;
			}

			List<int> currentCards;
			LORDEREL.UI.InfoCardOverlayPage infoCardOverlayPage;

			if (UserManager.CurrentCards != null)
			{
				currentCards = UserManager.CurrentCards;
			}
			else
			{
				currentCards = new List<int>();
			}

			// Only a new card is saved and announced. For pee 0, SaveCards stores nothing, but
			// Save and the overlay still run.
			if (!currentCards.Contains(pee))
			{
				UserManager.SaveCards(pee);
				UserManager.Save();
				if (GeneralUIManager.GetWidget<OverlayUIWidget>().GetCurrentPage(out infoCardOverlayPage))
				{
					infoCardOverlayPage.SetCardEarned(pee);
				}
			}
		}

		#endregion
	}

	#endregion

	[ParadoxNotion.Design.Category("Pearl")]
	public class UserAccountCheck : NodeCanvas.Framework.ConditionTask
	{
		#region Methods

		protected override bool OnCheck()
		{
			return Check();
		}

		#endregion

		#region

		internal static bool Check(bool showError = false)
		{
			// Returns false only when accounts are in use and no card list is loaded. showError
			// does not change the result.
			if (UserManager.UseAccount && (UserManager.CurrentCards == null))
			{
				return false;
			}

			return true;
		}
		#endregion
	}
}
