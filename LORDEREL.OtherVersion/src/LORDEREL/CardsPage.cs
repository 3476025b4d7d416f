/*
 * Displays the card collection. On wake it asks WebManager for the positions of the cards the
 * player owns. Each RefreshPage fetches the card list, builds every card and marks the owned ones.
 * A cardObtain message reveals a card in place with a fade and a pooled particle effect. The arrow
 * buttons scroll the card strip and reposition a boundary card once the strip passes a limit, and
 * the page type only changes which boundary card is used. particleList is shared by OnCardObtain
 * and RefreshPage, so every spawned effect goes back to the pool on the next refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Pool;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LORDEREL
{
    public partial class CardsPage : Pearl.UI.GenericPage
    {
        /// <summary>
        /// Value describing one card. position is both its slot in the strip and the value
        /// RefreshPage matches against the owned positions.
        /// </summary>
        public struct CardInfo
        {
            public string name;
            public Sprite image;
            public string description;
            public string longDescription;
            public int position;
            public bool active;

            public CardInfo(string name, Sprite image, string description, string longDscription, int position, bool active)
            {
                this.name = name;
                this.image = image;
                this.description = description;
                this.longDescription = longDscription;
                this.position = position;
                this.active = active;
            }
        }
        
        /// <summary>
        /// Set by the three Set*Type buttons and read by both arrow handlers to choose the boundary
        /// card.
        /// </summary>
        private enum TypeCardsPage
        {
            All,
            SpecificGame,
            General
        }
        #region Abstract Methods

        protected override void Awake()
        {
            // Created before the message registration because OnCardObtain appends spawned effects
            // to it.
            particleList = new List<ParticleSystem>();
            LORDERELConstantStrings.RegisterForMessages(LORDERELConstantStrings.cardObtain, OnCardObtain);
            LORDERELConstantStrings.RegisterForMessages(LORDERELConstantStrings.setLongDescriptionCard, OnSetLongDescripction);
            // The owned positions arrive asynchronously. Until this callback runs, _currentCards
            // keeps its previous value, and that value is what RefreshPage uses.
            WebManager.GetCurrentCards(cardInfoReceived =>
            {
                _currentCards = cardInfoReceived;
            });
            base.Awake();
        }

        protected override void OnDestroy()
        {
            // Unregisters both handlers so that messages sent after destruction no longer reach
            // this page.
            LORDERELConstantStrings.UnregisterForMessages(LORDERELConstantStrings.cardObtain, OnCardObtain);
            LORDERELConstantStrings.UnregisterForMessages(LORDERELConstantStrings.setLongDescriptionCard, OnSetLongDescripction);
            base.OnDestroy();
        }

        #endregion

        #region Final Methods
        
        private void OnCardObtain(object arg1, object arg2)
        {
            // arg1 carries the card id as an int and arg2 is ignored. A non-int arg1 does nothing.
            if (arg1 is int id)
            {
                KeyValuePair<GameObject, CardInfo>  card = LORDERELUtils.SearchCard(allCards, id);
                
                // Check if the card was found and process it
                if (card.Key != null)
                {
                    Debug.Log("Card found: " + card.Key.name);
                    
                    // Acts only while the card's second child is active, so a repeated message for
                    // the same card neither replays the fade nor spawns a second effect.
                    if (card.Key.transform.GetChild(1).gameObject.activeSelf)
                    {
                        card.Key.transform.GetChild(1).gameObject.SetActive(false);
                        _animationFadeManager.PlayAnimtion("fade");
                        // The effect is parented to the card and tracked so that RefreshPage can
                        // despawn it.
                        particleList.Add(LeanPool.Spawn(particleCardPrefabEffect, card.Key.transform));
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

        #region Instance Methods
        
        /// <summary>
        /// Each Set*Type method changes the filter and rebuilds the page immediately.
        /// </summary>
        public void SetGeneralType()
        {
            typeCardsPage = TypeCardsPage.General;
            RefreshPage();
        }

        public void SetSpecificType()
        {
            typeCardsPage = TypeCardsPage.SpecificGame;
            RefreshPage();
        }

        public void SetAllType()
        {
            typeCardsPage = TypeCardsPage.All;
            RefreshPage();
        }

        public void CloseDescription()
        {
            canvasInfoCard.SetActive(false);
        }

        /// <summary>
        /// Both message arguments are ignored. This method only shows canvasInfoCard, and
        /// CloseDescription hides it again.
        /// </summary>
        private void OnSetLongDescripction(object arg1, object arg2)
        {
            canvasInfoCard.SetActive(true);
        }

        public override void RefreshPage()
        {
            // Returns every effect spawned by OnCardObtain to LeanPool before the cards are
            // rebuilt. The list is then cleared so nothing is despawned twice.
            foreach (var item in particleList)
            {
                LeanPool.Despawn(item);
            }
            particleList.Clear();

            // The last argument joins the owned positions with semicolons, so [3, 7, 12] becomes
            // 3;7;12. The callback creates every card, and an owned card also goes through
            // ObtainCard and SetCardObtain. ErrorGetCard handles a failed request.
            WebManager.GetCards(cardInfoReceived =>
            {
                foreach (var card in cardInfoReceived)
                {
                    CreateCard(card);

                    if (_currentCards.Contains(card.position))
                    {
                        SetCardObtain(ObtainCard(card.position));
                    }
                }
            }, ErrorGetCard, String.Join(";",_currentCards));
        }

        public void ClickLeftArrow()
        {
            // Moves the strip 128 units right. Past x = 280 it pulls back 180, for a net shift of
            // 52 left: 200 becomes 328 and then 148. The limit is checked in world space, while
            // cards are placed in local space.
            Vector3 newPosition = this.containerCards.transform.position;
            uint cardToMove = 0;
            newPosition.x += 128.0f;
            containerCards.transform.position = newPosition;
            if (newPosition.x > 280.0f)
            {
                newPosition.x -= 180.0f;
                containerCards.transform.position = newPosition;

                // All and General both use lastGeneral, and SpecificGame uses firstSpecific + 18.
                switch (typeCardsPage)
                {
                    case TypeCardsPage.All:
                    {
                        cardToMove = lastGeneral;
                    }
                        break;

                    case TypeCardsPage.SpecificGame:
                    {
                        cardToMove = firstSpecific + 18;
                    }
                        break;
                        
                    case TypeCardsPage.General:
                    {
                        cardToMove = lastGeneral;
                    }
                        break;
                }


                // The card at cardToMove - 1 is placed 128 right and 50 down from the card
                // FindCard returns for (firstGeneral, cardToMove). Nothing moves if no card is
                // found at that position.
                var positionMove = cardToMove - 1;
                var cardMove = FindCard(positionMove);

                if (!cardMove.IsUnityNull())
                {
                    cardMove.transform.localPosition = FindCard(firstGeneral, cardToMove).transform.localPosition +
                        new Vector3(128.0f, -50.0f, 0.0f);
                }
            }
        }

        public void ClickRightArrow()
        {
            // Mirrors ClickLeftArrow: the strip moves 128 units left, and below x = -280 it adds
            // 180 back, so -200 becomes -328 and then -148.
            Vector3 newPosition = this.containerCards.transform.position;
            newPosition.x -= 128.0f;
            containerCards.transform.position = newPosition;
            if (newPosition.x < -280.0f)
            {
                newPosition.x += 180.0f;
                containerCards.transform.position = newPosition;
                uint cardToMove = 1;
                // All and SpecificGame use firstSpecific, and General uses firstGeneral. The card
                // at cardToMove + 1 is then placed 128 right and 50 up from the card FindCard
                // returns for (cardToMove, lastGeneral + 2).
                switch (typeCardsPage)
                {
                    case TypeCardsPage.All:
                    {
                        cardToMove = firstSpecific;
                    }
                        break;

                    case TypeCardsPage.SpecificGame:
                    {
                        cardToMove = firstSpecific;
                    }
                        break;
                        
                    case TypeCardsPage.General:
                    {
                        cardToMove = firstGeneral;
                    }
                        break;
                }
                
                var positionMove = cardToMove + 1;
                var cardMove = FindCard(positionMove);
                
                if (!cardMove.IsUnityNull())
                {
                    cardMove.transform.localPosition = FindCard(cardToMove, lastGeneral + 2).transform.localPosition +
                        new Vector3(128.0f, 50.0f, 0.0f);
                }
            }
        }
        
        #endregion
    }
}
