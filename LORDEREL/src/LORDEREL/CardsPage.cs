/*
 * Pages through the card collection in one of three filters: all cards, game-specific cards or
 * general cards. Awake asks WebManager for the total count and for the two position lists, and
 * each reply calls RefreshPage. So the page redraws as data arrives in any order, and again
 * whenever the user info changes. RefreshPage picks the positions for the current page, toggles
 * the child slots and arrows, and asks WebManager for those cards. The reply lands in
 * GetCardPosition, which fills the CardWidget children. A CardWidget's ViewCard leads back here
 * through SetDescription, which opens the long-description panel.
 */
using Pearl;
using Pearl.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using PearlEvents = Pearl.Events.PearlEventsManager;

namespace LORDEREL
{
    public class CardsPage : GenericPage
    {
        #region CARDS INFO
        // NECESARRY CARDS INFO _________________
        [SerializeField] Transform containerCards;
        enum TypeCardsPage
        {
            All, SpecificGame, General
        }
        /// <summary>
        /// Defaults to All until one of the Set...Type methods is called.
        /// </summary>
        private TypeCardsPage _currentTypePage;
        private int _totalNumberCards;

        // USEFULL VARS
        private int _firstIndexPage;
        /// <summary>
        /// Taken from the number of children under containerCards, so each child is one card slot.
        /// </summary>
        private int _numberCardsForPage;
        private List<int> _positionSpecificGameCards = new();
        private List<int> _positionGeneralGameCards = new();
        /// <summary>
        /// Card positions requested for the current page; their order is the order in which
        /// RefreshPageWithData fills the slots.
        /// </summary>
        private List<int> _currentPositionView;
        private List<CardInfo> _currentCardsView;
        private int _totalCards;
        private List<CardInfo> _currentCardsInfoView = new();
        #endregion
        // ARROWS
        [Header("Cards")]
        [SerializeField] GameObject leftArrow;
        [SerializeField] GameObject rightArrow;
        [SerializeField] GameObject bigDescriptonContainer;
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
                longDescription = longDscription;
                this.position = position;
                this.active = active;
            }
        }
        TextManager _descriptionText;
        int _currentPage = 0;

        protected override void Awake()
        {
            base.Awake();
            _currentPositionView = new();
            _currentCardsView = new();
            if (bigDescriptonContainer)
            {
                _descriptionText = bigDescriptonContainer.GetChildInHierarchy<TextManager>();
            }
            // RefreshPage uses this count to slice pages, so it is set before any data request is
            // made.
            _numberCardsForPage = GetNumberCardsInPage();
            InitializeOnlineVars();

            string eventName = LORDERELConstantStrings.changeUserInfo;
            // Reloading on a user-info change keeps the counts and lists in step with the current
            // user; both handlers are removed in OnDestroy.
            PearlEvents.AddAction(ref eventName, InitializeOnlineVars, false);
            eventName = LORDERELConstantStrings.setLongDescriptionCard;
            PearlEvents.AddAction<string>(ref eventName, SetDescription, false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            string eventName = LORDERELConstantStrings.changeUserInfo;
            PearlEvents.RemoveAction(ref eventName, InitializeOnlineVars);
            eventName = LORDERELConstantStrings.setLongDescriptionCard;
            PearlEvents.RemoveAction<string>(ref eventName, SetDescription);
        }


        public void SetGeneralType()
        {
            _currentTypePage = TypeCardsPage.General;
            // Each filter switch returns to the first page, since the old page index may be past
            // the end of the new list.
            _currentPage = 0;
            RefreshPage();
        }

        public void SetSpecificType()
        {
            _currentTypePage = TypeCardsPage.SpecificGame;
            _currentPage = 0;
            RefreshPage();
        }
        public void SetAllType()
        {
            _currentTypePage = TypeCardsPage.All;
            _currentPage = 0;
            RefreshPage();
        }



        private void InitializeOnlineVars()
        {
            // TOTAL CARDS
            WebManager.GetTotalCards(GetTotalNumberCards);
            WebManager.GetSpecificCards(GetSpecificCards);
            WebManager.GetGeneralCards(GetGeneralCards);
        }
        void SetDescription(string description)
        {
            if(bigDescriptonContainer==null || _descriptionText == null)
            {
                return;
            }
            // Selecting the panel's Scrollbar, saving the current focus and pushing a focus layer
            // keeps navigation inside the panel. CloseDescription undoes this by dropping the
            // layer and restoring the saved focus.
            bigDescriptonContainer.SetActive(true);
            _descriptionText.SetText(description);
            EventSystemManager.SetNewSelection(bigDescriptonContainer.GetComponent<Scrollbar>(), 0);
            FocusManager.PreserveCurrentFocus();
            FocusManager.UpLayer();
        }
        public void CloseDescription()
        {
            bigDescriptonContainer.SetActive(false);
            FocusManager.DownLayer();
            FocusManager.RestoreFocusSaved();
        }

        void GetGeneralCards(List<int> list)
        {
            _positionGeneralGameCards = list;
            // Sorting makes the pages follow ascending position; a null list is kept as is and
            // makes RefreshPage return early.
            _positionGeneralGameCards?.Sort();
            RefreshPage();
        }

        private void GetSpecificCards(List<int> list)
        {
            _positionSpecificGameCards = list;
            _positionSpecificGameCards?.Sort();
            RefreshPage();
        }
        // CALLBACK
        private void GetTotalNumberCards(int result)
        {
            _totalNumberCards = result;
            RefreshPage();
        }

        public override void RefreshPage()
        {
            // Any missing list stops the refresh, so a null reply from either position request
            // leaves the page unchanged.
            if (_currentPositionView == null || _positionSpecificGameCards == null || _positionGeneralGameCards == null || _currentCardsView == null)
            {
                return;
            }
            // For example, page 2 with 6 slots starts at index 12 and takes at most indices 12 to
            // 17, fewer if the list ends sooner.
            _firstIndexPage = _currentPage * _numberCardsForPage;
            _currentPositionView.Clear();
            _currentCardsView.Clear();
            if (_currentTypePage == TypeCardsPage.SpecificGame)
            {
                _totalCards = _positionSpecificGameCards.Count;
                for (int i = _firstIndexPage; i < _totalCards && i < _firstIndexPage + _numberCardsForPage; i++)
                {
                    _currentPositionView.Add(_positionSpecificGameCards[i]);
                }
            }
            else if (_currentTypePage == TypeCardsPage.General)
            {
                _totalCards = _positionGeneralGameCards.Count;
                for (int i = _firstIndexPage; i < _totalCards && i < _firstIndexPage + _numberCardsForPage; i++)
                {
                    _currentPositionView.Add(_positionGeneralGameCards[i]);
                }

            }
            else if (_currentTypePage == TypeCardsPage.All)
            {
                // In All mode the positions are just 0 to total minus one, so no list is needed.
                _totalCards = _totalNumberCards;
                for (int i = _firstIndexPage; i < _totalCards && i < _firstIndexPage + _numberCardsForPage; i++)
                {
                    _currentPositionView.Add(i);
                }
            }

            if (_currentPositionView.Count > 0)
            {
                string positions = string.Empty;
                for (int i = 0; i < _currentPositionView.Count; i++)
                {
                    positions += $"{_currentPositionView[i]};";
                }
                // Drops the trailing semicolon, so positions 3, 7 and 9 are sent as "3;7;9".
                positions = positions.Substring(0, positions.Length - 1);
                WebManager.GetCards(GetCardPosition, null, positions);
            }
            // Shows only as many slots as there are positions; with 14 cards and 6 slots, page 2
            // shows two slots and hides four.
            for (int i = 0; i < _numberCardsForPage; i++)
            {
                Transform child = containerCards.GetChild(i);
                if (child)
                {
                    child.gameObject.SetActive(i < _currentPositionView.Count);
                }
            }
            // ARROWS
            if (leftArrow != null && rightArrow != null)
            {
                leftArrow.SetActive(_firstIndexPage > 0);
                rightArrow.SetActive((_firstIndexPage + _numberCardsForPage) < _totalCards);
            }
        }

        void RefreshPageWithData()
        {
            // Fills slots by index from the returned cards and stops at whichever runs out first:
            // slots, positions or results.
            for (int i = 0; i < _currentPositionView.Count; i++)
            {
                if (i >= containerCards.childCount)
                {
                    return;
                }
                if (i >= _currentCardsInfoView.Count)
                {
                    return;
                }
                Transform container = containerCards.GetChild(i);
                if (container == null)
                {
                    continue;
                }
                if (container.TryGetComponent(out CardWidget cardWidget))
                {
                    cardWidget.SetCard(_currentCardsInfoView[i]);
                }
            }
        }
        private void GetCardPosition(List<CardInfo> result)
        {
            // The reply replaces the whole view list rather than merging into it.
            _currentCardsInfoView = result;
            RefreshPageWithData();
        }

        public void ClickLeftArrow()
        {
            // Uses the same conditions as the arrow visibility in RefreshPage, so a click at
            // either end leaves the page unchanged.
            if (_firstIndexPage > 0)
            {
                _currentPage--;
                RefreshPage();
            }
        }
        public void ClickRightArrow()
        {
            if ((_firstIndexPage + _numberCardsForPage) < _totalCards)
            {
                _currentPage++;
                RefreshPage();
            }
        }
        private int GetNumberCardsInPage()
        {
          if(containerCards != null)
          {
               return containerCards.childCount;
          }
            // With no container this returns -1, which gives the page loops in RefreshPage no
            // iterations.
            return -1;
        }
    }
}
