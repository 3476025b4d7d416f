/*
 * Enables the cards button on the extras page only while a user is logged in. SetButtons runs on
 * every enable and again on each changeUserInfo event while the page is active. The subscription
 * is dropped in OnDisable, so changes made while the page is hidden are picked up at the next
 * enable.
 */
using Pearl;
using Pearl.UI;
using UnityEngine;

namespace LORDEREL
{
    [DisallowMultipleComponent]
    public class ExtraPage : GenericPage
    {
        [Header("Extra")]
        [SerializeField] PearlSelectableManager cardsButton;
        protected override void OnEnable()
        {
            base.OnEnable();
            SetButtons();
            string eventName = LORDERELConstantStrings.changeUserInfo;
            Pearl.Events.PearlEventsManager.AddAction(ref eventName, SetButtons, false);
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            string eventName = LORDERELConstantStrings.changeUserInfo;
            Pearl.Events.PearlEventsManager.RemoveAction(ref eventName, SetButtons);
        }

        private void SetButtons()
        {
            if (cardsButton == null)
            {
                return;
            }
            if (UserManager.IsLogged)
            {
                cardsButton.EnableButton();
            }
            else
            {
                cardsButton.DisableButton();
            }
        }
    }
}
