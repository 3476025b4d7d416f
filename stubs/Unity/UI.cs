// Stand-in for Unity: UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems and TMPro, with the members the
// project's code calls. Nothing is drawn; the host prints what the components hold.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in _listeners.ToArray()) listener(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct Navigation
    {
        public enum Mode { Automatic, Explicit }
        public Mode mode;
        public Selectable selectOnDown;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Navigation navigation;
    }

    public class Button : Selectable { }

    public class Scrollbar : Selectable { }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        private float _value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get => _value;
            set
            {
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetValueWithoutNotify(float input) => _value = input;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        protected void OnEnable() => current = this;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text;
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
