/*
 * Runs the account page in one of two modes chosen by the serialized loginType. In Init mode,
 * enabling the page exits at once if accounts are not in use. Otherwise it tries a silent login
 * with the stored credentials, leaving on success and falling back to the welcome page on failure.
 * In Menu mode it shows the welcome page with online or offline buttons that match the session.
 * Sub-pages are SetterFocus objects toggled with SetFocus and LeaveFocus. The lost-password dialog
 * pushes a FocusManager layer that ConfirmLostPassword pops, and logoff and deletion pass through
 * a choice prompt first.
 */
using Pearl;
using Pearl.Ink;
using Pearl.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LORDEREL
{
    public class LoginSystemPage : GenericPage
    {
        #region  PROPERTIES
        public string Nickname
        {
            set => _nickname = value;
        }
        public string Password
        {
            set => _password = value;
        }
        public string Email
        {
            set => _email = value;
        }
        public string ID
        {
            set => _ID = value;
        }
        #endregion
        // FEIDS ____________________________________________________
        enum LoginType
        {
            Init, Menu
        }
        [SerializeField] LoginType loginType;
        /// <summary>
        /// These start empty and are overwritten from UserManager on every enable; _ID is never
        /// loaded there, so it holds only what the ID setter stored.
        /// </summary>
        string _nickname = string.Empty;
        string _password = string.Empty;
        string _email = string.Empty;
        string _ID = string.Empty;

        [SerializeField] StoryIndex confirmEmailIndex;
        [SerializeField] GameObject welcomePage;
        [SerializeField] SetterFocus loginPage;
        [SerializeField] SetterFocus registerPage;
        [SerializeField] SetterFocus passwordPage;
        [SerializeField] GameObject textWidget;
        [SerializeField] GameObject buttonsOnline;
        [SerializeField] GameObject buttonsOffline;
        [SerializeField] GameObject loginFilter;
        [SerializeField] GameObject navbar;
        /// <summary>
        /// Filled by OpenLostPasswordUI and restored by ConfirmLostPassword.
        /// </summary>
        GameObject savedFocus;


        #region FUNCTIONS

        protected override void OnEnableAfterStart()
        {
            // Exit is the only step taken in this case.
            if(loginType == LoginType.Init && !UserManager.UseAccount)
            {
                Exit();
                return;
            }
            _nickname = UserManager.Nickname;
            _password = UserManager.Password;
            _email = UserManager.Email;
            if (loginFilter)
            {
                loginFilter.SetActive(false);
            }
            if (navbar)
            {
                // The navbar shows only in Menu mode.
                navbar.SetActive(loginType == LoginType.Menu);
            }

            if(loginType == LoginType.Init)
            {
                // The stored nickname is sent as the ID. ConfirmLogin is the success action and
                // Init the error action, so a failed silent login shows the welcome page.
                WebManager.SendLogin(ConfirmLogin, Init, false, _nickname, _password);
            }
            else
            {
                Init();
            }
        }
        protected override void SetInitFocus()
        {
            // Picks the button group that matches the session state and selects its first
            // Selectable child.
            GameObject buttons = UserManager.IsLogged ? buttonsOnline : buttonsOffline;
            if (buttons != null)
            {
                EventSystemManager.SetNewSelection(buttons.GetChildInHierarchy<Selectable>(), _waitForInitFocus);
            }
        }
        /// <summary>
        /// Method in charge to init the principle ui page of LoginSystem
        /// </summary>
        public void Init()
        {
            // A missing sub-page reference aborts before anything is shown.
            if(welcomePage==null || loginPage==null || registerPage==null || passwordPage == null)
            {
                return;
            }
            welcomePage.SetActive(true);
            loginPage.LeaveFocus();
            registerPage.LeaveFocus();
            passwordPage.LeaveFocus();
            SetInitFocus();
            // The button references are checked separately, so when they are missing the pages and
            // focus are still set but no buttons are toggled.
            if(buttonsOffline==null || buttonsOnline==null || textWidget==null)
            {
                return;
            }
            bool isLogged = UserManager.IsLogged;
            // The text widget and the offline buttons share one state, which is the opposite of
            // the online buttons.
            textWidget.SetActive(!isLogged);
            buttonsOffline.SetActive(!isLogged);
            buttonsOnline.SetActive(isLogged);
        }
        public void LogoffPress()
        {
            // Logoff is handed to the choice prompt instead of being called here.
            GameUtilities.GenerateChoiseUI(Logoff);
        }
        public void DeletePress()
        {
            // The delete request is sent only from the prompt, with Logoff as its success action.
            GameUtilities.GenerateChoiseUI(() => WebManager.SendDeleteAccount(Logoff));
        }
        private void Logoff()
        {
            UserManager.Logoff();
            // Init redraws the page for the logged-out state.
            Init();
        }
        /// <summary>
        /// Method in charge to open the widget that allow you log
        /// </summary>
        public void OpenLoginUI()
        {
            if (loginPage && welcomePage)
            {
                welcomePage.SetActive(false);
                loginPage.SetFocus();
            }
        }
        /// <summary>
        /// Method in charge to open the widget that allows to register a new account
        /// </summary>
        public void OpenRegisterUI()
        {
            if (registerPage && welcomePage)
            {
                // The selection is cleared before the switch, which OpenLoginUI does not do.
                EventSystemManager.SetSelectionNull();
                welcomePage.SetActive(false);
                registerPage.SetFocus();
            }
        }

        public void OpenLostPasswordUI()
        {
            if (passwordPage && loginFilter)
            {
                // The current focus is saved and a new layer pushed before the dialog takes focus,
                // so ConfirmLostPassword can return to the same element.
                savedFocus = FocusManager.GetFocus();
                FocusManager.UpLayer();
                passwordPage.SetFocus();
                loginFilter.SetActive(true);
            }
        }
        public void SendLogin()
        {
            // Uses _ID with true for useErrorInfo, whereas the silent login in OnEnableAfterStart
            // uses the nickname and false.
            WebManager.SendLogin(ConfirmLogin, null, true, _ID, _password);
        }
        public void SendRegister()
        {
            WebManager.SendRegister(ConfirmRegister, _nickname, _email, _password);
        }

        public void SendLostPassword()
        {
            WebManager.SendLostPassword(ConfirmLostPassword, _email);
        }
        public void ConfirmLostPassword()
        {
            if (passwordPage && loginFilter)
            {
                // Undoes OpenLostPasswordUI in reverse order: pop the layer, leave the dialog,
                // hide the filter, then restore the saved focus. Without a prior open, savedFocus
                // is still null when it is restored.
                FocusManager.DownLayer();
                passwordPage.LeaveFocus();
                loginFilter.SetActive(false);
                FocusManager.SetFocus(savedFocus);
            }
        }
        private void ConfirmLogin()
        {
            // In Init mode a successful login leaves the page; in Menu mode Init redraws it with
            // the online buttons.
            if(loginType == LoginType.Init)
            {
                Exit();
            }
            else
            {
                Init();
            }
        }

        public void ConfirmRegister()
        {
            if (registerPage)
            {
                registerPage.LeaveFocus();
            }

            // The login form opens beneath the confirmation prompt, whose text comes from
            // confirmEmailIndex.
            OpenLoginUI();
            string singleText = confirmEmailIndex.GetSingleText();
            GameUtilities.GenerateQuestionarieUI("welcome", singleText, "confirm");
        }
        public void Exit()
        {
            // The selection is cleared before GameManager.CheckTransitions(true) runs.
            EventSystemManager.SetSelectionNull();
            GameManager.CheckTransitions(true);
        }

        #endregion
    }


}
