/*
 * Adds game-specific level flow. The finishGame event moves to the Menu label. Game over stops
 * every AudioSource and moves to GameOver. Pausing is driven through Time.timeScale, a Pause event
 * and transition labels.
 */
using Pearl;
using Pearl.Events;
using UnityEngine;

namespace LORDEREL
{
    public class SpecificLevelManager : LevelManager
    {
        protected override void Start()
        {
            base.Start();

            // Paired with the removal in OnDestroy so a destroyed level leaves no handler
            // registered.
            PearlEventsManager.AddAction<int>("finishGame", OnFinishGame);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            PearlEventsManager.RemoveAction<int>("finishGame", OnFinishGame);
        }

        private void OnFinishGame(int countPee)
        {
            GameManager.CheckTransitionsAfterChangeLabel("Menu", true);
        }

        protected override void OnGameOver()
        {
            base.OnGameOver();

            AudioSource[] audios = FindObjectsOfType<AudioSource>();

            foreach (AudioSource audio in audios)
            {
                audio.Stop();
            }

            GameManager.CheckTransitionsAfterChangeLabel("GameOver", true);
        }

        public override void PauseInternal(in string typePause)
        {
            // Pausing only acts from InGame, so repeated pause calls do nothing.
            if (stateLevel == StateLevelEnum.InGame)
            {
                stateLevel = StateLevelEnum.Pause;
                Time.timeScale = 0f;

                PearlEventsManager.CallEvent("Pause", PearlEventType.Normal, true);
                GameManager.CheckTransitionsAfterChangeLabel("Pause", true);
            }
        }

        public override void UnpauseInternal(in string typePause)
        {
            if (stateLevel == StateLevelEnum.Pause)
            {
                // The state returns to InGame only after the 0.1 delay, while the time scale is
                // restored at once.
                GameUtilities.WaitForMethod(0.1f, ChangeStateInGame);
                Time.timeScale = 1f;

                PearlEventsManager.CallEvent("Pause", PearlEventType.Normal, false);

                // An unpause of type exitGame skips the PauseToPreGame transition.
                if (typePause != "exitGame")
                {
                    GameManager.CheckTransitionsAfterChangeLabel("PauseToPreGame", true);
                }
            }
        }

        private void ChangeStateInGame()
        {
            stateLevel = StateLevelEnum.InGame;                        
        }
    }
}
