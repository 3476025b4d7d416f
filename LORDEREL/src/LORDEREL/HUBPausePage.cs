/*
 * Drives the in-game pause menu: closing it, leaving to the menu or restarting, and answering a
 * yes/no question panel. Leaving to the menu and restarting both unpause through LevelManager with
 * the "exitGame" reason before changing the label. Closing the menu and answering yes clear the
 * focus history when useHistoricalFocus is set.
 */
using Pearl;
using Pearl.Audio;
using Pearl.UI;
using UnityEngine;

namespace LORDEREL
{
    /// <summary>
    /// This class represents the pause menu of the game, which allows you view the different options that the game has to offer 
    /// </summary>
    public class HUBPausePage : GenericPage
    {
        [Header("Pause Settings")]
        [SerializeField] QuestionChoiseUIManager questionManager;
        [SerializeField] string textQuestion = string.Empty;
 
        private GameObject savedFocus;
        protected override void OnEnable()
        {
            base.OnEnable();
            // The question panel starts hidden every time the pause page is shown.
            if (questionManager)
            {
                questionManager.gameObject.SetActive(false);
            }

        }


        /// <summary>
        /// Func that allow you close the pause menu and resume the game
        /// </summary>
        public override void Back()
        {
            // Selection is cleared before unpausing, so no pause button stays selected during
            // play.
            EventSystemManager.SetSelectionNull();
            if (useHistoricalFocus)
            {
                FocusManager.Clear();
            }

            AudioUI.PlayAudioSound(UIAudioStateEnum.Back);

            Pause(false);
        }

        public void ReturnMenu()
        {
            LevelManager.SetPause(false, "exitGame");
            ChangeLabel("Menu");
        }

        public void Restart()
        {
            LevelManager.SetPause(false, "exitGame");
            ChangeLabel("Restart");
        }

        private void ChooseYesForReturnMenu()
        {
            // Options are saved before the label changes to Menu.
            GameManager.SaveOption();
            if (useHistoricalFocus)
            {
                FocusManager.Clear();
            }
            ChangeLabel("Menu");
        }
        private void ChooseNoForReturnMenu()
        {
            if (questionManager)
            {
                questionManager.gameObject.SetActive(false);
            }
            // Selection returns to savedFocus after the question panel is hidden.
            EventSystemManager.SetNewSelection(savedFocus, 0);
        }
    }

}
