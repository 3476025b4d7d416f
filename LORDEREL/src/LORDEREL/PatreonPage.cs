/*
 * Page with a member-code entry panel and a link to an external page. Its button shows one of
 * three states based on the user's login and membership, refreshed on enable and on every
 * user-info change event. Opening the code panel saves the current focus and raises a focus layer.
 * Confirming or going back lowers the layer again, so these calls come in pairs.
 */
using UnityEngine;
using Pearl;
using Pearl.UI;
using Pearl.Events;
using UnityEngine.Events;

namespace LORDEREL
{
    public class PatreonPage : GenericPage
    {
        [Header("Patreon")]
        [SerializeField]
        SetterFocus patreonCodeFocus;
        [SerializeField]
        PearlSelectableManager patreonCodeButton;
        string _patreonCode;
        /// <summary>
        /// The value is write-only and is read only when SendPatrenCode sends it.
        /// </summary>
        public string PatreonCode { set => _patreonCode = value; }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetPatreonCodeButton();
            // The button is refreshed once right away, because changes made while the page was
            // disabled are not heard.
            PearlEventsManager.AddAction(LORDERELConstantStrings.changeUserInfo, SetPatreonCodeButton);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            PearlEventsManager.RemoveAction(LORDERELConstantStrings.changeUserInfo, SetPatreonCodeButton);
        }

        void SetPatreonCodeButton()
        {
            if (patreonCodeButton)
            {
                // Not logged in disables the button, logged in without membership enables it, and
                // an existing member hides it.
                if (UserManager.IsLogged)
                {
                    if (UserManager.IsPatreonMember)
                    {
                        patreonCodeButton.gameObject.SetActive(false);
                    }
                    else { patreonCodeButton.EnableButton(); }
                }
                else { patreonCodeButton.DisableButton(); }
            }
        }

        public void OpenPatreon()
        {
            Application.OpenURL("https://www.patreon.com/examplecreator");
        }

        public void OpenPatreonCodeUI()
        {
            // The focus is saved even when no code panel is assigned. BackPatreonCodeUI restores
            // it.
            FocusManager.PreserveCurrentFocus();
            if (patreonCodeFocus)
            {
                FocusManager.UpLayer();
                patreonCodeFocus.SetFocus();
            }
        }

        public void SendPatrenCode()
        {
            // WebManager gets the confirm and error handlers as callbacks for the result.
            WebManager.SendPatrenCode(ConfirmPateronCode, ErrorPatreonCode, _patreonCode);
        }

        public void ConfirmPateronCode()
        {
            if (patreonCodeFocus) { patreonCodeFocus.LeaveFocus(); }
            // On success the page's first focusable object is selected, not the focus saved
            // earlier.
            EventSystemManager.SetNewSelection(firstObjectFocusable);
            FocusManager.DownLayer();
        }

        public void ErrorPatreonCode()
        {

        }

        public void BackPatreonCodeUI()
        {
            if (patreonCodeFocus) { patreonCodeFocus.LeaveFocus(); }
            // The layer is lowered before the saved focus is restored, reversing the order used in
            // OpenPatreonCodeUI.
            FocusManager.DownLayer();
            FocusManager.RestoreFocusSaved();
        }
    }
}
