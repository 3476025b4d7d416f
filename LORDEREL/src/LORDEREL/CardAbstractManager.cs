/*
 * Grants a card by number. It skips the card when no UserManager is active or the card is already
 * owned. Otherwise it records the card through UserManager and fetches its details from
 * WebManager. It then raises cardObtain with the first result or, on error, with a placeholder
 * whose name is the localized error text.
 */
using Pearl;
using Pearl.Events;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LORDEREL
{
    public abstract class CardAbstractManager : PearlBehaviour
    {
        public static void AddCard(int numberCard)
        {
            List<int> cardsPosition = UserManager.CurrentCards;

            if (cardsPosition == null || cardsPosition.Contains(numberCard))
            {
                return;
            }

            UserManager.SaveCards(numberCard);

            WebManager.GetCards(OnGetCard, OnErrorAction, numberCard.ToString());
        }

        private static void OnGetCard(List<CardsPage.CardInfo> cardInfos)
        {
            if (cardInfos.IsAlmostSpecificCount(0))
            {
                PearlEventsManager.CallEvent(LORDERELConstantStrings.cardObtain, PearlEventType.Normal, cardInfos[0]);
            }
        }

        private static void OnErrorAction()
        {
            CardsPage.CardInfo cardInfo = new CardsPage.CardInfo
            {
                name = TextManager.GetStringLocalize("LORDEREL", "error", true)
            };

            PearlEventsManager.CallEvent(LORDERELConstantStrings.cardObtain, PearlEventType.Normal, cardInfo);
        }
    }
}
