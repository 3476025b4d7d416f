using System;
using System.Collections;
using System.Collections.Generic;
using Pearl.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Pearl.UI
{
    /// <summary>
    /// A page of the UI: its focus when it opens, and the labels that move the game to other pages.
    /// </summary>
    public class GenericPage : PearlBehaviour
    {
        [SerializeField] protected Selectable firstObjectFocusable;
        [SerializeField] protected bool useHistoricalFocus;
        [SerializeField] protected float _waitForInitFocus = 0.1f;

        private bool _started;

        protected override void Start()
        {
            base.Start();
            _started = true;
            OnEnableAfterStart();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_started)
            {
                OnEnableAfterStart();
            }
        }

        /// <summary>
        /// Called at the first Start and at each later OnEnable.
        /// </summary>
        protected virtual void OnEnableAfterStart()
        {
            RefreshPage();
            SetInitFocus();
        }

        protected virtual void SetInitFocus()
        {
            if (firstObjectFocusable)
            {
                EventSystemManager.SetNewSelection(firstObjectFocusable, _waitForInitFocus);
            }
        }

        public virtual void RefreshPage()
        {
        }

        public virtual void Back()
        {
            AudioUI.PlayAudioSound(UIAudioStateEnum.Back);
            ChangeLabel("Back");
        }

        public void Pause(bool pause)
        {
            LevelManager.SetPause(pause);
        }

        public void ChangeLabel(string label)
        {
            GameManager.CheckTransitionsAfterChangeLabel(label, true);
        }
    }

    /// <summary>
    /// Layers of focus: each layer keeps the focus saved on it; going up a layer starts a new one, going down returns.
    /// </summary>
    public static class FocusManager
    {
        private static readonly List<GameObject> Layers = new List<GameObject> { null };

        public static GameObject GetFocus() => EventSystem.current ? EventSystem.current.currentSelectedGameObject : null;

        public static void SetFocus(GameObject focus)
        {
            if (EventSystem.current)
            {
                EventSystem.current.SetSelectedGameObject(focus);
            }
        }

        public static void PreserveCurrentFocus() => Layers[Layers.Count - 1] = GetFocus();

        public static void RestoreFocusSaved() => SetFocus(Layers[Layers.Count - 1]);

        public static void UpLayer() => Layers.Add(null);

        public static void DownLayer()
        {
            if (Layers.Count > 1)
            {
                Layers.RemoveAt(Layers.Count - 1);
            }
        }

        public static void Clear()
        {
            Layers.Clear();
            Layers.Add(null);
        }
    }

    /// <summary>
    /// Selection through the EventSystem; a new selection is made after a delay, at the earliest the next frame.
    /// </summary>
    public static class EventSystemManager
    {
        public static void SetNewSelection(Component selection, float delay = 0f) => SetNewSelection(selection ? selection.gameObject : null, delay);

        public static void SetNewSelection(GameObject selection, float delay = 0f) => PearlRunner.Instance.StartCoroutine(Select(selection, delay));

        public static void SetSelectionNull() => FocusManager.SetFocus(null);

        private static IEnumerator Select(GameObject selection, float delay)
        {
            yield return new WaitForSecondsRealtime(delay);
            FocusManager.SetFocus(selection);
        }
    }

    /// <summary>
    /// A part of a page that takes the focus: it opens and selects its first selectable, or closes.
    /// </summary>
    public class SetterFocus : MonoBehaviour
    {
        public void SetFocus()
        {
            gameObject.SetActive(true);
            EventSystemManager.SetNewSelection(gameObject.GetChildInHierarchy<Selectable>());
        }

        public void LeaveFocus()
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns the selectable beside it on and off.
    /// </summary>
    public class PearlSelectableManager : MonoBehaviour
    {
        public void EnableButton() => GetComponent<Selectable>().interactable = true;

        public void DisableButton() => GetComponent<Selectable>().interactable = false;
    }

    public class PearlButton : Button
    {
        public void SetDownNavigation(Selectable down)
        {
            Navigation current = navigation;
            current.mode = Navigation.Mode.Explicit;
            current.selectOnDown = down;
            navigation = current;
        }
    }

    public class PearlSlider : Slider
    {
        public void SetValue(float newValue, bool notify)
        {
            if (notify)
            {
                value = newValue;
            }
            else
            {
                SetValueWithoutNotify(newValue);
            }
        }
    }

    /// <summary>
    /// Switches between named values (such as languages), shows the current one on its text and tells the listeners.
    /// </summary>
    public class PearlSwitchViewNative : Selectable
    {
        [SerializeField] private string[] values = Array.Empty<string>();
        [SerializeField] private int index;

        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        public void Next()
        {
            index = MathfExtend.ChangeInCircle(index, 1, values.Length);
            GetComponent<TMP_Text>()?.SetText(values[index]);
            onValueChanged.Invoke(values[index]);
        }
    }

    /// <summary>
    /// A dialog of texts and buttons: Yes closes it and runs its action, No closes it.
    /// </summary>
    public class QuestionChoiseUIManager : MonoBehaviour
    {
        private UnityAction _yesAction;

        public void Yes()
        {
            Destroy(gameObject);
            _yesAction?.Invoke();
        }

        public void No()
        {
            Destroy(gameObject);
        }

        internal static QuestionChoiseUIManager Create(string name, UnityAction yesAction, string[] texts, params string[] buttonKeys)
        {
            var dialog = new GameObject(name).AddComponent<QuestionChoiseUIManager>();
            dialog._yesAction = yesAction;
            foreach (string text in texts)
            {
                GameObjectExtend.CreateGameObjectWithComponent<TextMeshProUGUI>("Text", dialog.transform, typeof(TextMeshProUGUI)).SetText(text);
            }

            for (int i = 0; i < buttonKeys.Length; i++)
            {
                var button = GameObjectExtend.CreateGameObjectWithComponent<Button>(i == 0 ? "Yes" : "No", dialog.transform, typeof(Button), typeof(TextMeshProUGUI));
                button.GetComponent<TMP_Text>().SetText(TextManager.GetStringLocalize("LORDEREL", buttonKeys[i], true));
                if (i == 0)
                {
                    EventSystemManager.SetNewSelection(button);
                }
            }

            return dialog;
        }
    }

    /// <summary>
    /// A link of a text that the player selected.
    /// </summary>
    public struct LinkStruct
    {
        public string ID;

        public LinkStruct(string id)
        {
            ID = id;
        }
    }
}
