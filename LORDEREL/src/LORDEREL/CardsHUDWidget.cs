/*
 * Shows a queue of obtained cards one after another, each for a fixed time, and hides itself once
 * the queue is empty. The card event adds to cardQueque. ControlNewCard and ReadNewCard then call
 * each other through a timed wait until nothing is left, with isShowing marking that a sequence is
 * already running.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Pearl;
using Pearl.Events;

namespace LORDEREL
{
    public class CardsHUDWidget : PearlBehaviour
    {
        [SerializeField]
        Image imageCard;
        [SerializeField]
        TextManager titleCard;
        [SerializeField]
        float time = 5f;

        Queue<CardsPage.CardInfo> cardQueque = new Queue<CardsPage.CardInfo>();
        bool isShowing;

        protected override void Awake()
        {
            base.Awake();
            // The subscription is made in Awake and removed in OnDestroy, not tied to enable and
            // disable. That keeps the widget listening while it has hidden itself.
            PearlEventsManager.AddAction<CardsPage.CardInfo>(LORDERELConstantStrings.cardObtain, OnCardObtained);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            PearlEventsManager.RemoveAction<CardsPage.CardInfo>(LORDERELConstantStrings.cardObtain, OnCardObtained);
        }

        void OnCardObtained(CardsPage.CardInfo cardInfo)
        {
            // Moving it to the last sibling draws it above the other UI elements under the same
            // parent.
            transform.SetAsLastSibling();
            gameObject.SetActive(true);
            if (cardQueque != null)
            {
                cardQueque.Enqueue(cardInfo);
            }
            // A card received while another is showing waits in the queue for its turn.
            if (!isShowing)
            {
                ControlNewCard();
            }
        }

        void ReadNewCard()
        {
            if (cardQueque == null) { return; }
            var cardInfo = cardQueque.Dequeue();
            if (imageCard)
            {
                imageCard.sprite = cardInfo.image;
            }
            if (titleCard)
            {
                titleCard.SetText(cardInfo.name);
            }
            // After this wait the queue is checked again. For example, three cards arriving
            // together with a time of 5 are shown for 5 seconds each, and the widget hides after
            // 15 seconds.
            GameUtilities.WaitForMethod(time, ControlNewCard);
        }

        void ControlNewCard()
        {
            // The flag is recomputed here, so it turns false only when a check finds the queue
            // empty.
            isShowing = cardQueque != null && cardQueque.Count > 0;
            if (isShowing)
            {
                ReadNewCard();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
