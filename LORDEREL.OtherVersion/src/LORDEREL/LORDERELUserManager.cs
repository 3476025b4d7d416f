/*
 * Keeps the signed-in player's account state in static members: credentials, plus the owned cards
 * and the Patreon flag inside a serializable userInfo struct. Start restores userInfo from
 * StorageManager and the credentials from PlayerPrefs, but only when
 * SpecificGameManager.UseBramedexAccounts is true, and Save writes both back. Setting Nickname or
 * Password recomputes IsLogged from Email and Password, so Email must be assigned first. The
 * instance also answers cardObtain messages by sending the new card to the server and reporting
 * the outcome through a callback.
 */
using System;
using System.Collections.Generic;
using Pearl;
using UnityEngine;
using UnityEngine.Events;

namespace LORDEREL
{
    #region Account Info User

    /// <summary>
    /// Record stored under UserManagerData. cards holds the owned card positions and patreon backs
    /// IsPatreonMember.
    /// </summary>
    [Serializable]
    struct BramedexBackendUserInfo
    {
        public string username;
        public List<int> cards;
        public bool patreon;
    }

    public class UserManager : PearlBehaviour
    {
        #region Constant Fields

        internal const string UserManagerData = "UserManagerData";

        #endregion

        #region Static Fields

        private static string nickname;

        private static string password;

        /// <summary>
        /// Static struct field, so its members are changed in place through UserManager.userInfo.
        /// CurrentCards hands out its live list, not a copy.
        /// </summary>
        internal static BramedexBackendUserInfo userInfo;

        #endregion

        #region Public methods and operators

        /// <summary>
        /// Succeeds only when the shared Instance is a UserManager. Otherwise it returns false with
        /// a null result.
        /// </summary>
        public static bool GetIstance(out UserManager result)
        {
            if (Instance is UserManager)
            {
                result = (UserManager)Instance;
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Email is set first because it has no setter logic, and the later Nickname and Password
        /// assignments compute IsLogged from it. For example, an empty password leaves IsLogged
        /// false.
        /// </summary>
        public static void Login(string email, string nickname, string password)
        {
            UserManager.Email = email;
            UserManager.Nickname = nickname;
            UserManager.Password = password;
        }

        /// <summary>
        /// Because Email is cleared before Nickname, the Nickname setter already sets IsLogged to
        /// false.
        /// </summary>
        public static void Logoff()
        {
            UserManager.CurrentCards = null;
            UserManager.IsPatreonMember = false;
            UserManager.Email = null;
            UserManager.Nickname = null;
            UserManager.Password = null;
        }

        /// <summary>
        /// Persists userInfo through StorageManager and the three credentials as PlayerPrefs
        /// strings, which Start reads back.
        /// </summary>
        public static void Save()
        {
            StorageManager.Save(UserManagerData, UserManager.userInfo);
            PlayerPrefs.SetString("Email", UserManager.Email);
            PlayerPrefs.SetString("Nickname", UserManager.Nickname);
            PlayerPrefs.SetString("Password", UserManager.Password);
        }

        /// <summary>
        /// Creates the list on first use, then adds each position that is not owned yet and is not
        /// 0. With cards [5], SaveCards(0, 5, 5, 8) leaves [5, 8].
        /// </summary>
        public static void SaveCards(params int[] newPositionsCard)
        {
            if (UserManager.userInfo.cards == null)
            {
                UserManager.userInfo.cards = new List<int>();
            }

            foreach (int card in newPositionsCard)
            {
                if (!UserManager.userInfo.cards.Contains(card) && card != 0)
                {
                    UserManager.userInfo.cards.Add(card);
                }
            }
        }

        public static void SetCurrentCards(List<int> currentCards)
        {
            // Copies the list, so later changes to the caller's list do not alter the stored
            // cards.
            UserManager.userInfo.cards = new List<int>(currentCards);
        }

        #endregion

        #region Static Properties

        public static List<int> CurrentCards
        {
            get { return UserManager.userInfo.cards; }
            set { UserManager.userInfo.cards = value; }
        }

        /// <summary>
        /// True only when accounts are enabled and IsLogged is true. Since UseBramedexAccounts
        /// returns a constant false, this property is always false.
        /// </summary>
        public static bool UseAccount
        {
            get
            {
                if (SpecificGameManager.UseBramedexAccounts)
                {
                    return IsLogged;
                }

                return false;
            }
        }

        #endregion

        #region Properties

        public static string Nickname
        {
            get { return nickname; }

            set
            {
                nickname = value;
                // Recomputed on every assignment from Email and Password. The nickname itself does
                // not affect the result.
                UserManager.IsLogged = !String.IsNullOrEmpty(Email) && !String.IsNullOrEmpty(Password);
            }
        }

        public static string Password
        {
            get { return password; }
            set
            {
                password = value;
                UserManager.IsLogged = !String.IsNullOrEmpty(Email) && !String.IsNullOrEmpty(password);
            }
        }

        public static string Email { get; set; }

        public static bool IsLogged { get; set; }

        public static bool IsPatreonMember
        {
            get { return UserManager.userInfo.patreon; }
            set { UserManager.userInfo.patreon = value; }
        }

        #endregion

        #region Instance Methods

        protected override void Awake()
        {
            base.Awake();
            LORDERELConstantStrings.RegisterForMessages(LORDERELConstantStrings.changeUserInfo, OnChangeUserInfo);
            LORDERELConstantStrings.RegisterForMessages(LORDERELConstantStrings.cardObtain, OnCardObtain);
        }

        protected override void Start()
        {
            base.Start();
            // Nothing is restored unless accounts are enabled.
            if(SpecificGameManager.UseBramedexAccounts)
            {
                if (StorageManager.Load(UserManager.UserManagerData, out BramedexBackendUserInfo userInfo))
                {
                    UserManager.userInfo = userInfo;
                }

                // Auto-login needs all three keys, which Save always writes together.
                if (PlayerPrefs.HasKey("Email") &&
                    PlayerPrefs.HasKey("Nickname") &&
                    PlayerPrefs.HasKey("Password"))
                {
                    UserManager.Login(
                        PlayerPrefs.GetString("Email"),
                        PlayerPrefs.GetString("Nickname"),
                        PlayerPrefs.GetString("Password"));
                }
            }
        }

        #endregion

        #region Final Methods
        
        private void OnChangeUserInfo(object arg1, object arg2)
        {
            // Any changeUserInfo message triggers a Patreon verification request, and both
            // arguments are ignored.
            WebManager.SendVerifyPatreonCode();
        }
        
        private void OnCardObtain(object arg1, object arg2)
        {
            // arg1 carries the card id as an int and arg2 an Action<bool>. The callback gets false
            // when the account check fails, the card is already owned or no card list exists.
            if (!UserAccountCheck.Check(true) || !(arg1 is int) || !(arg2 is Action<bool>))
            {
                ((Action<bool>)arg2).Invoke(false);
                return;
            }

            if (UserManager.CurrentCards != null)
            {
                if (UserManager.CurrentCards.Contains((int)arg1))
                {
                    ((Action<bool>)arg2).Invoke(false);
                    return;
                }
                
                // The card is added locally only in the success callback, so a failed request
                // leaves CurrentCards unchanged.
                WebManager.SendNewCard(
                    () =>
                    {
                        UserManager.userInfo.cards.Add((int)arg1);
                        ((Action<bool>)arg2).Invoke(true);
                    }, () => ((Action<bool>)arg2).Invoke(false), new List<int> { (int)arg1 });
                return;
            }

            ((Action<bool>)arg2).Invoke(false);
        }

        protected override void OnDestroy()
        {
            // Unregisters both handlers so that messages sent after destruction no longer reach
            // this instance.
            LORDERELConstantStrings.UnregisterForMessages(LORDERELConstantStrings.changeUserInfo, OnChangeUserInfo);
            LORDERELConstantStrings.UnregisterForMessages(LORDERELConstantStrings.cardObtain, OnCardObtain);
            base.OnDestroy();
        }

        #endregion
    }

    #endregion
}
