/*
 * Sends account and card requests through ConnectionWeb, using relative paths and named fields,
 * and turns the text replies into UserManager updates or callback arguments. A reply that needs
 * parsing goes to a Confirm method, which reaches the caller through a static callback field set
 * when the request was made. Each field holds a single callback, so a second request of the same
 * kind replaces the first request's callback. The card getters reassign their field inside the
 * reply handler so each reply reaches its own caller. A successful login also starts the member
 * check and a card fetch.
 */
using Pearl;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using System;
using static LORDEREL.CardsPage;
namespace LORDEREL
{
    public static class WebManager
    {

        /// <summary>
        /// Shared slots that the Confirm methods read; the next request that sets a slot overwrites
        /// it.
        /// </summary>
        static UnityAction OnConfirmLogin;
        static UnityAction<List<int>> OnConfirmCurrentCards;
        static UnityAction<List<CardInfo>> OnConfirmGetCards;
        static UnityAction<int> OnConfirmTotalCards;
        #region Login
        public static void SendLogin(UnityAction resultCallback, UnityAction errorCallback, bool useErrorInfo, in string ID, in string password)
        {
            OnConfirmLogin = resultCallback;
            // ConnectionWeb takes its arguments by ref, so the callbacks and url are held in
            // locals first.
            UnityAction<string> confirmAction = ConfirmLogin;
            string url = "users/login.php";
            ConnectionWeb.CreateRequestWithResult(ref confirmAction, ref errorCallback, ref url, useErrorInfo, false, new ContainerString("ID", ID), new ContainerString("password", password));
        }
        public static void SendLostPassword(UnityAction resultAction, in string email)
        {
            string url = "users/sendPassword.php";
            // The language is sent as the lower-cased name of LocalizationManager.Language.
            ConnectionWeb.CreateRequest(ref resultAction, ref url, true, false, new ContainerString("email", email), new ContainerString("language", LocalizationManager.Language.ToString().ToLower()));
        }
        public static void SendDeleteAccount(UnityAction resultAction)
        {
            string url = "users/deleteUser.php";
            // The user's email is sent under the ID field.
            ConnectionWeb.CreateRequest(ref resultAction, ref url, true, false, new ContainerString("ID", UserManager.Email));
        }
        public static void SendRegister(UnityAction resultAction, in string nickname, in string email, in string password)
        {
            string url = "users/registerUser.php";
            ConnectionWeb.CreateRequest(ref resultAction, ref url, true, false, new ContainerString("nickname", nickname), new ContainerString("email", email), new ContainerString("password", password), new ContainerString("language", LocalizationManager.Language.ToString().ToLower()));
        }
        public static void SendVerifyPatreonCode()
        {
            UnityAction confirmAction = ConfirmPatreonCode;
            string url = "users/verifyPatreonMember.php";
            ConnectionWeb.CreateRequest(ref confirmAction, ref url, false, false, new ContainerString("ID", UserManager.Nickname));
        }
        public static void SendPatrenCode(UnityAction resultAction, UnityAction errorAction, in string patreonCode)
        {
            // On success ConnectionWeb receives both the caller's action and ConfirmPatreonCode,
            // which sets and saves the flag.
            UnityAction[] resultActions = new UnityAction[]
            {
                resultAction,
                ConfirmPatreonCode
            };
            UnityAction[] errorActions = new UnityAction[]
            {
                errorAction
            };
            string url = "users/modifyPatreonCode.php";
            ConnectionWeb.CreateRequest(ref resultActions, ref errorActions, ref url, true, false,
                new ContainerString("ID", UserManager.Nickname),
                new ContainerString("PatreonCode", patreonCode));
        }
        #endregion

        #region CARDS

        public static void SendNewCard(UnityAction resultAction, UnityAction errorAction, List<int> newCards)
        {
            string idCards = string.Empty;
            foreach (int idCard in newCards)
            {
                idCards += $"{idCard};";
            }
            // Cuts the trailing ';', so [3, 7] gives "3;7". An empty list makes Substring(0, -1)
            // throw ArgumentOutOfRangeException, so at least one id is required.
            idCards = idCards.Substring(0, idCards.Length - 1);
            string url = "cards/setCurrentCards.php";
            ConnectionWeb.CreateRequest(ref resultAction, ref errorAction, ref url, false, false, new ContainerString("ID", UserManager.Nickname), new ContainerString("Cards", idCards));
        }

        public static void GetTotalCards(UnityAction<int> resultAction)
        {
            OnConfirmTotalCards = resultAction;
            UnityAction<string> confirmAction = ConfirmTotalCards;
            string url = "cards/getTotalCards.php";
            ConnectionWeb.CreateRequestWithResult(ref confirmAction, ref url, true, false);
        }

        public static void GetCurrentCards(UnityAction<List<int>> resultAction)
        {
            OnConfirmCurrentCards = resultAction;
            // Reassigning inside the handler makes this reply reach this caller's resultAction
            // even if a later request changed the shared field.
            UnityAction<string> confirmAction = result => { OnConfirmCurrentCards = resultAction; ConfirmCards(result); };
            string url = "cards/getCurrentCards.php";
            ConnectionWeb.CreateRequestWithResult(ref confirmAction, ref url, true, false, new ContainerString("ID", UserManager.Nickname));
        }
        public static void GetSpecificCards(UnityAction<List<int>> resultAction)
        {
            OnConfirmCurrentCards = resultAction;
            UnityAction<string> confirmAction = result => { OnConfirmCurrentCards = resultAction; ConfirmCards(result); };
            string url = "cards/getSpecificCards.php";
            ConnectionWeb.CreateRequestWithResult(ref confirmAction, ref url, true, false, new ContainerString("game", GameManager.NameGame));
        }
        public static void GetGeneralCards(UnityAction<List<int>> resultAction)
        {
            OnConfirmCurrentCards = resultAction;
            UnityAction<string> confirmAction = result => { OnConfirmCurrentCards = resultAction; ConfirmCards(result); };
            // Uses the same path as GetSpecificCards; only the game field differs, and it is fixed
            // to "General".
            string url = "cards/getSpecificCards.php";
            ConnectionWeb.CreateRequestWithResult(ref confirmAction, ref url, true, false, new ContainerString("game", "General"));
        }

        public static void GetCards(UnityAction<List<CardInfo>> resultAction, UnityAction errorAction, string positions)
        {
            OnConfirmGetCards = resultAction;
            UnityAction<string> confirmAction = result => { OnConfirmGetCards = resultAction; ConfirmGetCard(result); };
            string url = "cards/getCards.php";
            ConnectionWeb.CreateRequestWithResult(ref confirmAction, ref errorAction, ref url, true, true, new ContainerString("positions", positions), new ContainerString("language", LocalizationManager.Language.ToString().ToLower()));
        }

        #endregion
        #region Result

        // SUCCESS OBJECTS 

        public static void ConfirmGetCard(string result)
        {
            List<CardInfo> list = new();
            // The reply is split into cards on '|', and each card is split into fields with "="
            // and ";".
            List<string> cards = result.GetListString('|');
            List<int> idCardsUser = UserManager.CurrentCards;
            foreach (string card in cards)
            {
                Dictionary<string, ContainerString> dir = card.GetDictionaryString("=", ";");
                if (dir != null)
                {
                    dir.TryGetValue("name", out var field);
                    string name = field.value;
                    dir.TryGetValue("shortDescription", out field);
                    string desc = field.value;
                    dir.TryGetValue("longDescription", out field);
                    string longDescripton = field.value;
                    dir.TryGetValue("image", out field);
                    Sprite image = field.value.CreateSprite(0.5f, 0.5f);
                    dir.TryGetValue("position", out field);
                    // A position that does not parse becomes 0.
                    int.TryParse(field.value, out int position);
                    // A card is active when the user's current list contains its position; a null
                    // list leaves every card inactive.
                    bool active = (idCardsUser != null && idCardsUser.Contains(position));
                    list.Add(new CardInfo(name, image, desc, longDescripton, position, active));
                }
            }
            OnConfirmGetCards?.Invoke(list);
        }
        public static void ConfirmTotalCards(string result)
        {
            // TryParse yields 0 on failure, so "42" gives 42 and an empty or non-numeric reply
            // gives 0.
            int.TryParse(result, out int total);
            OnConfirmTotalCards?.Invoke(total);
        }

        public static void ConfirmCards(string result)
        {
            List<int> list = new();
            if (!string.IsNullOrEmpty(result))
            {
                foreach (string card in result.GetListString(';'))
                {
                    // Non-numeric pieces are dropped before sorting, so pieces "7", "x", "3" give
                    // [3, 7]; a null or empty reply gives an empty list.
                    if (int.TryParse(card, out int numCard))
                    {
                        list.Add(numCard);
                    }
                }
            }
            list.Sort();
            OnConfirmCurrentCards?.Invoke(list);
        }
        public static void ConfirmLogin(string result)
        {
            // When the reply cannot be split into fields, nothing below runs and OnConfirmLogin is
            // never called.
            Dictionary<string, ContainerString> dir = result.GetDictionaryString("=", ";");
            if (dir != null)
            {
                dir.TryGetValue("email", out var field);
                string id = field.value;
                dir.TryGetValue("nickname", out field);
                string nickname = field.value;
                dir.TryGetValue("password", out field);
                string password = field.value;

                // The email field is passed as Login's id argument.
                UserManager.Login(id, nickname, password);
                OnConfirmLogin?.Invoke();
                SendVerifyPatreonCode();

                // This fetch replaces OnConfirmCurrentCards with UserManager.SetCurrentCards.
                GetCurrentCards(UserManager.SetCurrentCards);
            }
        }
        public static void ConfirmPatreonCode()
        {
            // Sets and saves the flag without reading any reply content.
            UserManager.IsPatreonMember = true;
            UserManager.Save();
        }

        #endregion
    }
}
