/*
 * Holds the player's account data and card lists in a single active instance that static members
 * reach through GetIstance; with no instance, getters return null or false and setters and actions
 * do nothing. Credentials and pending cards are persisted through the Storage attribute, and each
 * save raises changeUserInfo and refreshes the user and patreonStatus text variables. New cards
 * always join a pending list. While logged in, that list is sent to WebManager and cleared on
 * confirmation; otherwise it is saved locally and sent on the next login.
 */
using Pearl;
using Pearl.Events;
using Pearl.Storage;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LORDEREL 
{
    public class UserManager : PearlBehaviour
    {
        [SerializeField] private bool useAccount = true;

        /// <summary>
        /// Nickname, password, email and _auxCards share the userInfo storage entry under the
        /// BramedexPersistentPath property; isLogged, isPatreonMember and _currentCards are not
        /// marked for storage.
        /// </summary>
        [SerializeField, ReadOnly, Storage("userInfo", "BramedexPersistentPath")]
        private string nickname;
        [SerializeField, ReadOnly, Storage("userInfo", "BramedexPersistentPath")]
        private string password;
        [SerializeField, ReadOnly, Storage("userInfo", "BramedexPersistentPath")]
        private string email;
        [SerializeField, ReadOnly]
        private bool isLogged;
        [SerializeField, ReadOnly]
        private bool isPatreonMember;

        /// <summary>
        /// Card numbers owned by the logged-in account; CardAbstractManager.AddCard reads it to
        /// skip cards already owned.
        /// </summary>
        private List<int> _currentCards = new List<int>();
        // no son las cartas que se muestran en la pagina sino
        // las cartas que tiene algun usuario guardado
        [Storage("userInfo", "BramedexPersistentPath")]
        private List<int> _auxCards = new List<int>();

        public static List<int> CurrentCards
        {
            get
            {
                if (GetIstance(out UserManager result))
                {
                    // Returns the live list, so callers that change it change the manager's state.
                    return result._currentCards;
                }

                return null;
            }
            set
            {
                if (GetIstance(out UserManager result))
                {
                    result._currentCards = value;
                }
            }
        }

        public static bool UseAccount
        {
            get
            {
                return GetIstance(out UserManager result) && result.useAccount;
            }
        }

        public static string Nickname
        {
            get
            {
                if (GetIstance(out UserManager result))
                {
                    return result.nickname;
                }

                return null;
            }
            set
            {
                if (GetIstance(out UserManager result))
                {
                    result.nickname = value;
                }
            }
        }

        public static string Password
        {
            get
            {
                if (GetIstance(out UserManager result))
                {
                    return result.password;
                }

                return null;
            }
            set
            {
                if (GetIstance(out UserManager result))
                {
                    result.password = value;
                }
            }
        }

        public static string Email
        {
            get
            {
                if (GetIstance(out UserManager result))
                {
                    return result.email;
                }

                return null;
            }
            set
            {
                if (GetIstance(out UserManager result))
                {
                    result.email = value;
                }
            }
        }

        public static bool IsLogged
        {
            get
            {
                return GetIstance(out UserManager result) && result.isLogged;
            }
            set
            {
                if (GetIstance(out UserManager result))
                {
                    result.isLogged = value;
                }
            }
        }

        public static bool IsPatreonMember
        {
            get
            {
                return GetIstance(out UserManager result) && result.isPatreonMember;
            }
            set
            {
                if (GetIstance(out UserManager result))
                {
                    result.isPatreonMember = value;
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Subscribed in Awake and removed in OnDestroy, covering the whole life of the
            // instance.
            PearlEventsManager.AddAction<bool>("InternetReachability", OnInternetReachability);
        }

        protected override void Start()
        {
            base.Start();

            // Publishing the loaded data at start lets listeners and texts reflect a stored user
            // before any login.
            SetTextVariables();
            PearlEventsManager.CallEvent(LORDERELConstantStrings.changeUserInfo);
        }

        public static bool GetIstance(out UserManager result)
        {
            return Singleton<UserManager>.GetIstance(out result, allowInactives: false, callerNameForError: null);
        }

        public static void Login(string email, string nickname, string password)
        {
            if (GetIstance(out UserManager result))
            {
                result.LoginInternal(email, nickname, password);
            }
        }

        public static void Logoff()
        {
            if (GetIstance(out UserManager result))
            {
                result.LogoffInternal();
            }
        }

        /// <summary>
        /// Hides the inherited Save; the static form reaches the instance and runs SaveInternal.
        /// </summary>
        public static new void Save()
        {
            if (GetIstance(out UserManager result))
            {
                result.SaveInternal();
            }
        }

        public static void SaveCards(params int[] newPositionsCard)
        {
            if (GetIstance(out UserManager result))
            {
                result.SaveCardsInternal(newPositionsCard);
            }
        }

        public static void SetCurrentCards(List<int> currentCards)
        {
            if(GetIstance(out UserManager result))
            {
                result._currentCards = currentCards;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            PearlEventsManager.RemoveAction<bool>("InternetReachability", OnInternetReachability);
        }

        private void LogoffInternal()
        {
            // Clearing and then saving blanks the stored credentials and pending cards, not just
            // the in-memory state.
            email = "";
            nickname = "";
            password = "";
            isLogged = false;
            isPatreonMember = false;
            _currentCards = new List<int>();

            if (_auxCards != null)
            {
                _auxCards.Clear();
            }

            SaveInternal();
        }

        private void LoginInternal(string email, string nickname, string password)
        {
            this.email = email;
            this.nickname = nickname;
            this.password = password;

            // isLogged is set before the loop so every AddCard call below goes through the
            // logged-in branch of SaveCardsInternal.
            isLogged = true;

            // enviar cartas guardadas al servidor y vaciar la guardada
            if (_auxCards.IsAlmostSpecificCount(0))
            {
                // Removes repeats, so pending [3, 3, 7] becomes [3, 7].
                _auxCards = _auxCards.Distinct().ToList();

                foreach (int card in _auxCards)
                {
                    // AddCard skips cards already in _currentCards. For the rest it adds them
                    // locally, sends the pending list and requests their details for the
                    // cardObtain event.
                    CardAbstractManager.AddCard(card);
                }

                // The whole pending list is sent once more after the loop, even when every card
                // was already owned.
                WebManager.SendNewCard(ConfirmSendCards, ErrorSendCards, _auxCards);
            }

            SaveInternal();
        }

        private void OnInternetReachability(bool connect)
        {
            if (!connect)
            {
                // Losing the connection only drops the logged-in and Patreon flags; credentials
                // stay and nothing is saved here, and regaining it changes nothing.
                isLogged = false;
                isPatreonMember = false;

                PearlEventsManager.CallEvent(LORDERELConstantStrings.changeUserInfo);
                SetTextVariables();
            }
        }

        /// <summary>
        /// New cards always go to the pending list first. The logged-in branch does not save
        /// directly, since the send callbacks save either way.
        /// </summary>
        private void SaveCardsInternal(params int[] newPositionsCard)
        {
            // se actualiza las cartas para enviar en el siguiente loggeo
            _auxCards.AddOnce(newPositionsCard);

            if (isLogged)
            {
                // The full pending list is sent, so cards that failed earlier are retried along
                // with the new ones.
                WebManager.SendNewCard(ConfirmSendCards, ErrorSendCards, _auxCards);

                // se actualiza las que tiene actualmente del lado local
                if (_currentCards != null)
                {
                    _currentCards.AddOnce(newPositionsCard);
                }
            }
            else
            {
                // si no esta loggeado solo se guarda el local
                SaveInternal();
            }
        }

        /// <summary>
        /// Success empties the pending list, so later sends carry only newer cards.
        /// </summary>
        private void ConfirmSendCards()
        {
            // si se envio exitosamente se vacia las cartas guardadas actualmente
            _auxCards.Clear();
            SaveInternal();
        }

        /// <summary>
        /// Failure keeps the pending list so it is retried on the next send or login; saving still
        /// stores it.
        /// </summary>
        private void ErrorSendCards()
        {
            Debug.LogWarning("There was a problem for save new cards");
            SaveInternal();
        }

        private void SaveInternal()
        {
            PearlEventsManager.CallEvent(LORDERELConstantStrings.changeUserInfo);

            Save(false);
            SetTextVariables();
        }

        /// <summary>
        /// Logged-in users show their nickname and a Patreon status taken from the flag; guests
        /// show the localized guest text and No Patreon.
        /// </summary>
        private void SetTextVariables()
        {
            //Update TextVariables
            if (isLogged)
            {
                TextManager.SetVariableString("user", nickname);

                if (isPatreonMember)
                {
                    TextManager.SetVariableString("patreonStatus", "Patreon");
                }
                else
                {
                    TextManager.SetVariableString("patreonStatus", "No Patreon");
                }
            }
            else
            {
                TextManager.SetVariableString("user", TextManager.GetStringLocalize("LORDEREL", "guest", true));
                TextManager.SetVariableString("patreonStatus", "No Patreon");
            }
        }
    }
}
