/*
 * Drives a login page whose sub-pages (start, login, register, lost password, menu) are switched
 * inside loginInit through GeneralUIManager.OpenPage. Input fields feed the write-only properties,
 * and the Send methods pass those values to WebManager. Each success or error callback then
 * decides which sub-page and message to show next. While a request is pending, the sub-page's
 * "ChangeOpen" button is disabled, and both callbacks enable it again. The exit and logoff buttons
 * are toggled along with every page switch.
 */
using System;
using LORDEREL.UI;
using Newtonsoft.Json;
using NodeCanvas.Tasks.Actions;
using Pearl;
using Pearl.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace LORDEREL
{
    public partial class LoginSystemPage : Pearl.UI.GenericPage
    {
        #region Enum

        private enum LoginType
        {
            Init,
            Menu
        }

        #endregion
        
        #region Instance Methods

        /// <summary>
        /// Each time the page is enabled, the base class runs its own enable step and then Init
        /// rebuilds the page state.
        /// </summary>
        protected override void OnEnableAfterStart()
        {
            base.OnEnableAfterStart();

            Init();
        }

        /// <summary>
        /// Overridden with no body, so the page sets no initial selection of its own.
        /// </summary>
        protected override void SetInitFocus()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setters only store values, and the Send methods below are the only code here that
        /// reads them.
        /// </summary>
        public string Nickname
        {
            set { nickname = value; }
        }

        public string Password
        {
            set { password = value; }
        }

        public string Email
        {
            set { email = value; }
        }
        
        /// <summary>
        /// Stored as identity, which SendLogin sends as the account identifier in place of the
        /// email.
        /// </summary>
        public string ID
        {
            set { identity = value; }
        }
        #endregion

        #region Methods

        public void Init()
        {
            currentOpenType = LoginType.Init;
            // Opens loginLogoff first, and one of the branches below then opens either the menu or
            // the start sub-page.
            GeneralUIManager.OpenPage(loginInit, loginLogoff);
            exitButton.SetActive(true);
            // The logoff button shows only when UserAccountCheck.Check() passes; the menu
            // additionally requires UserManager.IsLogged.
            logoffButton.SetActive(UserAccountCheck.Check());

            if (UserManager.IsLogged && UserAccountCheck.Check())
            {
                GeneralUIManager.OpenPage(this as GenericPage, loginMenu, null, logoffButton);
            }
            else
            {
                GeneralUIManager.OpenPage(this as GenericPage, loginInit, null, login);
            }
        }

        public void LogoffPress()
        {
            // Read before Logoff so the branch uses the label the button had when it was pressed;
            // "BACK" makes the press also leave the page.
            string exitButtonText = exitButton.GetComponent<TextMeshProUGUI>().text;
            
            UserManager.Logoff();

            if (exitButtonText.Equals("BACK"))
            {
                Exit();
            }
            else
            {
                GeneralUIManager.OpenPage(this as GenericPage, loginInit, null, login);
                exitButton.SetActive(true);
                logoffButton.SetActive(false);
            }
        }

        public void DeletePress()
        {
            // On success the local session is cleared and the start sub-page reopens; on failure
            // the "DeleteAccountInvalid" message is shown.
            WebManager.SendDeleteAccount(() =>
                {
                    UserManager.Logoff();
                    GeneralUIManager.OpenPage(this as GenericPage, loginInit, null, login);
                    exitButton.SetActive(true);
                    logoffButton.SetActive(false);
                }, () => OnErrorAction("DeleteAccountInvalid"));
        }

        public void OpenLoginUI()
        {
            GeneralUIManager.OpenPage(loginInit, loginLoginUI);
            // Hidden while a form is open; Init, Exit and the logoff and delete paths show it
            // again.
            exitButton.SetActive(false);
        }

        public void OpenRegisterUI()
        {
            GeneralUIManager.OpenPage(loginInit, loginRegisterUI);
            exitButton.SetActive(false);
        }

        public void OpenLostPasswordUI()
        {
            GeneralUIManager.OpenPage(loginInit, loginLostPasswordUI);
            exitButton.SetActive(false);
        }

        public void SendLogin()
        {
            // Disabled to block a second submission while the request is pending; both callbacks
            // re-enable it.
            loginLoginUI.transform.Find("ChangeOpen").GetComponent<Button>().interactable = false;
            // Sends identity, not email, together with password, and passes true as useErrorInfo.
            WebManager.SendLogin(() =>
                {
                    SpecificSoundHelper.PlayFade("UI_Universal_Door02_Close");
                    // WebManager has already applied the server reply before this callback runs,
                    // so Login here stores the email, nickname and password held by the page.
                    UserManager.Login(email, nickname, password);
                    GeneralUIManager.OpenPage(loginInit, loginMenu);
                    WebManager.SendVerifyPatreonCode();
                    UserManager.Save();
                    // Cleared only after Login and Save have received them.
                    nickname = null;
                    password = null;
                    loginLoginUI.transform.Find("ChangeOpen").GetComponent<Button>().interactable = true;
                }, () =>
                {
                    SpecificSoundHelper.PlayFade("UI_Universal_Door01_Close");
                    OnErrorAction("LoginInvalid");
                    loginLoginUI.transform.Find("ChangeOpen").GetComponent<Button>().interactable = true;
                }, true, identity, password);
        }

        public void SendRegister()
        {
            loginRegisterUI.transform.Find("ChangeOpen").GetComponent<Button>().interactable = false;
            WebManager.SendRegister(() =>
                {
                    SpecificSoundHelper.PlayFade("UI_Universal_Door02_Close");
                    GeneralUIManager.OpenPage(loginInit, loginInit);
                    // Success is also reported through OnErrorAction, with the "CheckEmail" key,
                    // after the page returns to the start sub-page.
                    OnErrorAction("CheckEmail");
                    loginRegisterUI.transform.Find("ChangeOpen").GetComponent<Button>().interactable = true;
                }, () =>
                {
                    SpecificSoundHelper.PlayFade("UI_Universal_Door01_Close");
                    OnErrorAction("RegisterInvalid");
                    loginRegisterUI.transform.Find("ChangeOpen").GetComponent<Button>().interactable = true;
                }, nickname, email, password);
        }

        public void SendLostPassword()
        {
            loginLostPasswordUI.transform.Find("ChangeOpen").GetComponent<Button>().interactable = false;
            WebManager.SendLostPassword(() =>
                {
                    SpecificSoundHelper.PlayFade("UI_Universal_Door02_Close");
                    GeneralUIManager.OpenPage(loginInit, loginInit);
                    // As with registration, success shows the "CheckEmail" message through
                    // OnErrorAction.
                    OnErrorAction("CheckEmail");
                    loginLostPasswordUI.transform.Find("ChangeOpen").GetComponent<Button>().interactable = true;
                }, () =>
                {
                    SpecificSoundHelper.PlayFade("UI_Universal_Door01_Close");
                    OnErrorAction("LostPasswordInvalid");
                    loginLostPasswordUI.transform.Find("ChangeOpen").GetComponent<Button>().interactable = true;
                }, email);
        }
        
        public void ConfirmLostPassword()
        {
            
        }
        
        public void ConfirmRegister()
        {
            
        }

        /// <summary>
        /// Declared with new, so it runs only when called through a LoginSystemPage reference; a
        /// call made through GenericPage reaches the base Exit and does not re-show the exit
        /// button.
        /// </summary>
        public new void Exit()
        {
            base.Exit();
            exitButton.SetActive(true);
        }
        #endregion
    }
}
