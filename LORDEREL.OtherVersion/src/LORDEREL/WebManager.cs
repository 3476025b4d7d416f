/*
 * Talks to the account and card backend with UnityWebRequest, using one static method per
 * endpoint. Authenticated calls send a Basic Authorization header that holds the base64 of the
 * UTF-8 bytes of the email (or ID) and password joined by ';'. Card calls add their own headers.
 * Each request registers a completion handler that checks the result and, where a Confirm method
 * exists, applies the reply to UserManager or the UI. The handler then calls the caller's callback
 * and disposes the request. Calls return at once and all effects happen later, so callers must act
 * inside their callbacks.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using LORDEREL.UI;
using Newtonsoft.Json;
using NodeCanvas.Framework;
using Pearl.UI;
using Unity.VisualScripting;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.Networking;
using static LORDEREL.CardsPage;
using UnityEngine;

namespace LORDEREL
{
    #region Login Backend

    public static class WebManager
    {
        #region Public methods and operators

        /// <summary>
        /// ID "a" and password "b" become "a;b", whose UTF-8 bytes encode to the base64 token
        /// "YTti".
        /// </summary>
        public static void SendLogin(UnityEngine.Events.UnityAction
                resultCallback, UnityEngine.Events.UnityAction
                errorCallback, bool useErrorInfo, in string ID, in string password)
        {
            var request = UnityWebRequest.Get("https://backend.example/getInfo");

            // combine strings into single string
            string formString = ID + ";" + password;

            // convert string into UTF8, then convert UTF8 bytes into base64
            string BasicAuthToken = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(formString));
            request.SetRequestHeader("Authorization", "Basic " + BasicAuthToken);

            request.SendWebRequest().completed += operation =>
            {
                // Any result other than Success, including connection and protocol errors, goes to
                // errorCallback without reading the body.
                if (request.result == UnityWebRequest.Result.Success)
                {
                    // ConfirmLogin runs before resultCallback, so the callback already sees the
                    // member flag and the card list taken from the reply.
                    WebManager.ConfirmLogin(request.downloadHandler.text);
                    resultCallback();
                }
                else
                {
                    errorCallback();
                }
                // Disposed last, because the handlers above read downloadHandler.text from this
                // request.
                request.Dispose();
            };
        }

        public static void SendLostPassword(UnityEngine.Events.UnityAction resultAction, UnityEngine.Events.UnityAction errorAction, in string email)
        {
            WWWForm form = new WWWForm();
            // Sent as a form POST with no Authorization header, since only the email is needed.
            form.AddField("email", email);
            var request = UnityWebRequest.Post("https://backend.example/lostPassword", form);

            request.SendWebRequest().completed += operation =>
            {
                if (request.result == UnityWebRequest.Result.Success)
                {
                    resultAction();
                }
                else
                {
                    errorAction();
                }
                request.Dispose();
            };
        }

        public static void SendDeleteAccount(UnityEngine.Events.UnityAction resultAction, UnityEngine.Events.UnityAction errorAction)
        {
            var request = UnityWebRequest.Get("https://backend.example/deleteAccount");
            // The credentials come from the session stored in UserManager, not from arguments, so
            // this authenticates only for a logged-in user.
            string formString = UserManager.Email + ";" + UserManager.Password;
            string BasicAuthToken = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(formString));
            request.SetRequestHeader("Authorization", "Basic " + BasicAuthToken);

            request.SendWebRequest().completed += operation =>
            {
                if (request.result == UnityWebRequest.Result.Success)
                {
                    resultAction();
                }
                else
                {
                    errorAction();
                }
                request.Dispose();
            };
        }

        public static void SendRegister(UnityEngine.Events.UnityAction resultAction, UnityEngine.Events.UnityAction errorAction, in string nickname, in string email, in string password)
        {
            WWWForm form = new WWWForm();
            form.AddField("nickname", nickname);
            form.AddField("email", email);
            form.AddField("password", password);
            var request = UnityWebRequest.Post("https://backend.example/register", form);

            request.SendWebRequest().completed += operation =>
            {
                if (request.result == UnityWebRequest.Result.Success)
                {
                    resultAction();
                }
                else
                {
                    errorAction();
                }
                request.Dispose();
            };
        }
        
        public static void SendVerifyPatreonCode()
        {
            var request = UnityWebRequest.Get("https://backend.example/verifyPatreonCode");
            string formString = UserManager.Email + ";" + UserManager.Password;
            string BasicAuthToken = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(formString));
            request.SetRequestHeader("Authorization", "Basic " + BasicAuthToken);

            request.SendWebRequest().completed += operation =>
            {
                if (request.result == UnityWebRequest.Result.Success)
                {
                    string patreon_result = request.downloadHandler.text;
                    bool isPatreonMember = false;
                    // Only the exact, case-sensitive body "True" sets the flag: "true" or "1"
                    // store false, and a failed request leaves the flag unchanged.
                    if (patreon_result.Equals("True"))
                    {
                        isPatreonMember = true;
                    }
                    UserManager.IsPatreonMember = isPatreonMember;
                }
                request.Dispose();
            };
        }

        public static void SendPatrenCode(UnityEngine.Events.UnityAction resultAction, UnityEngine.Events.UnityAction errorAction, in string patreonCode)
        {
            var request = UnityWebRequest.Get("https://backend.example/usePatreonCode");
            string formString = UserManager.Email + ";" + UserManager.Password;
            string BasicAuthToken = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(formString));
            request.SetRequestHeader("Authorization", "Basic " + BasicAuthToken);
            // formString is reused to carry the code, which travels in its own patreonCode header
            // next to the Authorization header.
            formString = patreonCode;
            request.SetRequestHeader("patreonCode", formString);

            request.SendWebRequest().completed += operation =>
            {
                if (request.result == UnityWebRequest.Result.Success)
                {
                    // On success the flag is set and saved before resultAction runs.
                    WebManager.ConfirmPatreonCode();
                    resultAction();
                }
                else
                {
                    errorAction();
                }
                request.Dispose();
            };
        }

        public static void SendNewCard(UnityEngine.Events.UnityAction resultAction,
            UnityEngine.Events.UnityAction errorAction, List<int> newCards)
        {
            var request = UnityWebRequest.Get("https://backend.example/addCard");
            string formString = UserManager.Email + ";" + UserManager.Password;
            string BasicAuthToken = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(formString));
            request.SetRequestHeader("Authorization", "Basic " + BasicAuthToken);
            // Ids are joined with ';', so [3, 7, 12] sends "3;7;12" and an empty list sends an
            // empty header value.
            request.SetRequestHeader("cardId", String.Join(";", newCards));

            request.SendWebRequest().completed += operation =>
            {
                if (request.result == UnityWebRequest.Result.Success)
                {
                    // The server reply, not the list just sent, becomes the user's stored card
                    // list.
                    WebManager.ConfirmCards(request.downloadHandler.text);
                    resultAction();
                }
                else
                {
                    errorAction();
                }
                request.Dispose();
            };
        }

        public static void GetTotalCards(UnityEngine.Events.UnityAction<int> resultAction)
        {
            var request = UnityWebRequest.Get("https://backend.example/getTotalCards");

            request.SendWebRequest().completed += operation =>
            {
                if (request.result == UnityWebRequest.Result.Success)
                {
                    // ConfirmTotalCards stores into UserGameManager, and the callback receives the
                    // count of UserManager.CurrentCards.
                    WebManager.ConfirmTotalCards(request.downloadHandler.text);
                    resultAction(UserManager.CurrentCards.Count);
                }
                // On failure no callback runs; the request is only disposed.
                request.Dispose();
            };
        }

        public static void GetCurrentCards(UnityEngine.Events.UnityAction<List<int>> resultAction)
        {
            var request = UnityWebRequest.Get("https://backend.example/getCards");
            string formString = UserManager.Email + ";" + UserManager.Password;
            string BasicAuthToken = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(formString));
            request.SetRequestHeader("Authorization", "Basic " + BasicAuthToken);

            request.SendWebRequest().completed += operation =>
            {
                if (request.result == UnityWebRequest.Result.Success)
                {
                    // Stores and saves the list first, then hands UserManager.CurrentCards to the
                    // caller.
                    WebManager.ConfirmCards(request.downloadHandler.text);
                    resultAction(UserManager.CurrentCards);
                }
                request.Dispose();
            };
        }

        public static void GetSpecificCards(UnityEngine.Events.UnityAction<List<int>> resultAction)
        {
            var request = UnityWebRequest.Get("https://backend.example/getSpecificCards");
            string formString = UserManager.Email + ";" + UserManager.Password;
            string BasicAuthToken = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(formString));
            request.SetRequestHeader("Authorization", "Basic " + BasicAuthToken);

            request.SendWebRequest().completed += operation =>
            {
                if (request.result == UnityWebRequest.Result.Success)
                {
                    // The parsed list goes straight to the caller and is not stored in
                    // UserManager; a failure calls nothing.
                    resultAction(JsonConvert.DeserializeObject<List<int>>(request.downloadHandler.text));
                }
                request.Dispose();
            };
        }

        public static void GetGeneralCards(UnityEngine.Events.UnityAction<List<int>> resultAction)
        {
            var request = UnityWebRequest.Get("https://backend.example/getGeneralCards");
            string formString = UserManager.Email + ";" + UserManager.Password;
            string BasicAuthToken = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(formString));
            request.SetRequestHeader("Authorization", "Basic " + BasicAuthToken);

            request.SendWebRequest().completed += operation =>
            {
                if (request.result == UnityWebRequest.Result.Success)
                {
                    resultAction(JsonConvert.DeserializeObject<List<int>>(request.downloadHandler.text));
                }
                request.Dispose();
            };
        }

        public static void GetCards(UnityEngine.Events.UnityAction<List<CardsPage.CardInfo>> resultAction, UnityEngine.Events.UnityAction errorAction, string positions)
        {
            var request = UnityWebRequest.Get("https://backend.example/getCards");
            // positions travels in the cardSecret header, and this call sends no Authorization
            // header.
            string formString = positions;
            request.SetRequestHeader("cardSecret", formString);

            request.SendWebRequest().completed += operation =>
            {
                if (request.result == UnityWebRequest.Result.Success)
                {
                    // The body must be a JSON array of CardsPage.CardInfo objects.
                    var cardInfo = JsonConvert.DeserializeObject<List<CardsPage.CardInfo>>(request.downloadHandler.text);

                    resultAction(cardInfo);
                }
                else
                {
                    errorAction();
                }
                request.Dispose();
            };
        }

        #region Confirm

        public static void ConfirmGetCard(string result)
        {
            List<CardsPage.CardInfo> listCardInfo = JsonConvert.DeserializeObject<List<CardsPage.CardInfo>>(result);

            // Appends the deserialized cards to the CardsWidgetPanelUI widget that
            // GeneralUIManager returns.
            GeneralUIManager.GetWidget<CardsWidgetPanelUI>().AppendCards(listCardInfo);
        }

        public static void ConfirmTotalCards(string result)
        {
            UserGameManager.CurrentCards = JsonConvert.DeserializeObject<List<int>>(result);
        }

        public static void ConfirmCards(string result)
        {
            // A body of "null" deserializes to null, so ?? keeps the previous list; the result is
            // then written through StorageManager.
            UserManager.CurrentCards = JsonConvert.DeserializeObject<List<int>>(result) ?? UserManager.CurrentCards;
            StorageManager.Save(UserManager.UserManagerData, UserManager.userInfo);
        }

        public static void ConfirmLogin(string result)
        {
            // The body is a JSON BramedexBackendUserInfo whose patreon and cards fields feed
            // UserManager.
            var resultLogin = JsonConvert.DeserializeObject<BramedexBackendUserInfo>(result);
            UserManager.IsPatreonMember = resultLogin.patreon;
            UserManager.SetCurrentCards(resultLogin.cards);
            // Builds a log line such as "home carry: 2 5 " for cards [2, 5], with a space after
            // every id.
            string logCardsNums = "home carry: ";
            for (int i = 0; i < resultLogin.cards.Count; i++)
            {
                logCardsNums = logCardsNums + resultLogin.cards[i] + " ";
            }
            Debug.Log(logCardsNums);
        }
        
        /// <summary>
        /// Sets the flag without reading the reply and persists it through StorageManager.
        /// </summary>
        public static void ConfirmPatreonCode()
        {
            UserManager.IsPatreonMember = true;
            StorageManager.Save(UserManager.UserManagerData, UserManager.userInfo);
        }
        #endregion

        #endregion
    }

    #endregion
}
