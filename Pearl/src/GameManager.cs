using System;
using System.Linq;
using NodeCanvas.Framework;
using Pearl.Audio;
using UnityEngine;

namespace Pearl
{
    /// <summary>
    /// Holds the game's settings and moves the game between pages: each page is a state, and a transition from the
    /// current state is taken when its label is the current one and its conditions hold.
    /// </summary>
    public class GameManager : PearlBehaviour
    {
        [Serializable]
        public class PageState
        {
            public string name;
            public GameObject page;
        }

        [Serializable]
        public class Transition
        {
            public string from;
            public string label;
            public string to;
            public ConditionTask[] conditions;
        }

        [SerializeField] private string nameGame;
        [SerializeField] private bool thereIsOnline = true;
        [SerializeField] private string serverAddress;
        [SerializeField] private StorageScriptableObject storageSettings;
        [SerializeField] private PageState[] pages = Array.Empty<PageState>();
        [SerializeField] private Transition[] transitions = Array.Empty<Transition>();

        private string _state;
        private string _label = string.Empty;

        public static string NameGame => GetIstance(out GameManager result) ? result.nameGame : null;

        public static bool ThereIsOnline => GetIstance(out GameManager result) && result.thereIsOnline;

        /// <summary>
        /// The address of the game's web server, which the relative urls of the requests are added to.
        /// </summary>
        public static string ServerAddress => GetIstance(out GameManager result) ? result.serverAddress : null;

        public static StorageScriptableObject StorageSettings => GetIstance(out GameManager result) ? result.storageSettings : null;

        public static bool GetIstance(out GameManager result)
        {
            return Singleton<GameManager>.GetIstance(out result, false, null);
        }

        protected override void Start()
        {
            base.Start();
            if (pages.Length > 0)
            {
                Enter(pages[0].name, true);
                CheckTransitions(true);
            }
        }

        public static void CheckTransitions(bool hidePrevious)
        {
            if (!GetIstance(out GameManager manager))
            {
                return;
            }

            Transition transition = manager.transitions.FirstOrDefault(t => t.from == manager._state && (t.label ?? string.Empty) == manager._label
                && (t.conditions ?? Array.Empty<ConditionTask>()).All(c => c.Check()));
            manager._label = string.Empty;
            if (transition != null)
            {
                manager.Enter(transition.to, hidePrevious);
            }
        }

        public static void CheckTransitionsAfterChangeLabel(string label, bool hidePrevious)
        {
            if (GetIstance(out GameManager manager))
            {
                manager._label = label ?? string.Empty;
                CheckTransitions(hidePrevious);
            }
        }

        /// <summary>
        /// Keeps the options (volumes and language) in PlayerPrefs, where AudioManager and LocalizationManager read them.
        /// </summary>
        public static void SaveOption()
        {
            foreach (ChannelDeafultEnum channel in Enum.GetValues(typeof(ChannelDeafultEnum)))
            {
                PlayerPrefs.SetFloat(AudioManager.PrefsKey(channel), AudioManager.GetMixerVolume(channel, true));
            }

            PlayerPrefs.SetString(LocalizationManager.PrefsKey, LocalizationManager.Language.ToString());
            PlayerPrefs.Save();
        }

        private void Enter(string state, bool hidePrevious)
        {
            GameObject previous = Page(_state);
            _state = state;
            if (hidePrevious && previous)
            {
                previous.SetActive(false);
            }

            GameObject next = Page(state);
            if (next)
            {
                next.SetActive(true);
            }
        }

        private GameObject Page(string state) => pages.FirstOrDefault(p => p.name == state)?.page;
    }

    /// <summary>
    /// The level being played: pause, resume and game over. It sits on the level's page, and each time the level is
    /// shown (a new game, or the return from the pause) it is in game.
    /// </summary>
    public abstract class LevelManager : PearlBehaviour
    {
        public enum StateLevelEnum
        {
            InGame,
            Pause,
            GameOver
        }

        protected StateLevelEnum stateLevel;

        protected override void OnEnable()
        {
            base.OnEnable();
            stateLevel = StateLevelEnum.InGame;
        }

        /// <summary>
        /// Pauses or resumes the level, which the pause page hides; typePause tells why ("exitGame" when the game is left).
        /// </summary>
        public static void SetPause(bool pause, string typePause = "")
        {
            if (Singleton<LevelManager>.GetIstance(out LevelManager level, true, null))
            {
                if (pause)
                {
                    level.PauseInternal(typePause);
                }
                else
                {
                    level.UnpauseInternal(typePause);
                }
            }
        }

        public void GameOver()
        {
            OnGameOver();
        }

        protected virtual void OnGameOver()
        {
            stateLevel = StateLevelEnum.GameOver;
        }

        public abstract void PauseInternal(in string typePause);

        public abstract void UnpauseInternal(in string typePause);
    }
}
