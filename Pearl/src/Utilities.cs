/*
 * Collects helpers the rest of Pearl leans on: scene lookups and object creation, wrap-around
 * index math, axis reading with a repeat delay, delayed calls and dialog shortcuts, and string
 * parsing into lists, dictionaries and sprites. The file also holds a small coroutine tween.
 * WaitForMethod and TweenContainer both run their coroutines on PearlRunner.Instance, so they stop
 * if that object goes away. FadeTween ties the two halves together: it builds a TweenContainer
 * whose getter and setter read and write a SpriteRenderer's alpha through ChangeAlpha.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pearl.Tweens;
using Pearl.UI;
using UnityEngine;
using UnityEngine.Events;

namespace Pearl
{
    public static class GameObjectExtend
    {
        public static T Find<T>(string name) where T : Component
        {
            // GameObject.Find only sees active objects, so an inactive or missing target yields
            // null rather than an exception.
            GameObject found = GameObject.Find(name);
            return found ? found.GetComponent<T>() : null;
        }

        public static T CreateGameObject<T>(string name) where T : Component => CreateGameObjectWithComponent<T>(name, null);

        public static T CreateGameObjectWithComponent<T>(string name, Transform parent, params Type[] components) where T : Component
        {
            // The constructor adds the components in the order given; if T is not among them
            // GetComponent returns null, except for Transform, which every GameObject has.
            var created = new GameObject(name, components);
            // A null parent leaves the object at the scene root.
            created.transform.SetParent(parent);
            return created.GetComponent<T>();
        }
    }

    public static class MathfExtend
    {
        /// <summary>
        /// Moves value by delta in 0..count-1, wrapping around both ways.
        /// </summary>
        public static int ChangeInCircle(int value, int delta, int count) => ((value + delta) % count + count) % count;
    }

    /// <summary>
    /// Reads an input axis.
    /// </summary>
    [Serializable]
    public class AxisUtility
    {
        [SerializeField] private string axisName = "Horizontal";

        /// <summary>
        /// The axis name must be defined in Unity's Input Manager; otherwise Input.GetAxis throws.
        /// </summary>
        public void GetValue(UnityAction<float> action) => action?.Invoke(Input.GetAxis(axisName));
    }

    /// <summary>
    /// Lets a held axis through once when pushed, then once every delay while it stays held.
    /// </summary>
    public class DelayedFloatInput
    {
        private readonly float _delay;
        private float _nextTime;
        private bool _held;

        public DelayedFloatInput(float delay) => _delay = delay;

        public bool ValueIsValid(float value)
        {
            // Only exact zero counts as release; clearing _held lets the next non-zero value pass
            // at once, whatever the timer says.
            if (value == 0f)
            {
                _held = false;
                return false;
            }

            // With a delay of 0.3, a push at 1.0 passes and sets _nextTime to 1.3; held at 1.2 it
            // is rejected, and at 1.31 it passes again. Real time is used, so Time.timeScale and
            // pausing do not affect it.
            if (_held && Time.realtimeSinceStartup < _nextTime)
            {
                return false;
            }

            _held = true;
            _nextTime = Time.realtimeSinceStartup + _delay;
            return true;
        }
    }

    public static class GameUtilities
    {
        public static Coroutine WaitForMethod(float time, UnityAction action) => PearlRunner.Instance.StartCoroutine(Wait(time, action));

        private static IEnumerator Wait(float time, UnityAction action)
        {
            // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the action waits until
            // time resumes.
            yield return new WaitForSeconds(time);
            action?.Invoke();
        }

        /// <summary>
        /// A dialog asking yes or no: yes runs the action, no closes it.
        /// </summary>
        public static QuestionChoiseUIManager GenerateChoiseUI(UnityAction yesAction) =>
            QuestionChoiseUIManager.Create("ChoiseUI", yesAction, new string[0], "yes", "no");

        /// <summary>
        /// A message: a title and its button from the LORDEREL table, and the text itself.
        /// </summary>
        public static QuestionChoiseUIManager GenerateQuestionarieUI(string titleKey, string content, string buttonKey) =>
            QuestionChoiseUIManager.Create("QuestionarieUI", null, new[] { TextManager.GetStringLocalize("LORDEREL", titleKey, true), content }, buttonKey);
    }

    [Serializable]
    public class StringSpriteDictionary : Dictionary<string, Sprite>
    {
    }

    public enum FunctionEnum
    {
        Linear,
        CubicInOut
    }

    public static class PearlExtensions
    {
        /// <summary>
        /// Whether the collection holds an element at index.
        /// </summary>
        public static bool IsAlmostSpecificCount<T>(this ICollection<T> collection, int index) => collection != null && collection.Count > index;

        public static void AddOnce<T>(this List<T> list, params T[] items)
        {
            // Contains is checked against the growing list for each item, so duplicates within
            // items are also added only once: {"a","a"} adds one "a".
            foreach (T item in items.Where(i => !list.Contains(i)))
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// The first T among the descendants, depth first, inactive ones included.
        /// </summary>
        public static T GetChildInHierarchy<T>(this GameObject root) where T : Component
        {
            foreach (Transform child in root.transform)
            {
                // Each child is checked before its own descendants, and only then the next
                // sibling.
                T found = child.GetComponent<T>() ?? child.gameObject.GetChildInHierarchy<T>();
                if (found)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Matching ignores case; an unknown name throws.
        /// </summary>
        public static T ParseEnum<T>(this string value) where T : struct, Enum => Enum.Parse<T>(value, true);

        public static List<string> GetListString(this string value, char separator) =>
            (value ?? string.Empty).Split(separator, StringSplitOptions.RemoveEmptyEntries).ToList();

        /// <summary>
        /// "key=value;key=value" as a dictionary; a value may itself hold the equal sign.
        /// </summary>
        public static Dictionary<string, ContainerString> GetDictionaryString(this string value, string equal, string separator)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            // With "=" and ";", the text "a=1;b=x=y;a=2;c" splits into [a,1], [b,x=y], [a,2], [c].
            // Grouping keeps the first a, so the result is a→"1", b→"x=y", c→"".
            return value.Split(separator, StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split(equal, 2))
                .GroupBy(pair => pair[0]).ToDictionary(g => g.Key, g => new ContainerString(g.Key, g.First().Length > 1 ? g.First()[1] : string.Empty));
        }

        /// <summary>
        /// A sprite of the PNG image that the base64 text holds.
        /// </summary>
        public static Sprite CreateSprite(this string base64, float pivotX, float pivotY)
        {
            // The 2x2 size is only initial, because LoadImage resizes the texture to the decoded
            // image; text that is not valid base64 makes Convert.FromBase64String throw
            // FormatException instead of returning null.
            var texture = new Texture2D(2, 2);
            if (string.IsNullOrEmpty(base64) || !texture.LoadImage(Convert.FromBase64String(base64)))
            {
                return null;
            }

            // The rect covers the whole texture, and the pivot is normalized, so 0.5, 0.5 is the
            // centre.
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(pivotX, pivotY));
        }

        public static string InsertTextData(this string text, TextData data)
        {
            // Bold goes inside size: bold with size 40 turns "Art" into
            // "<size=40><b>Art</b></size>"; a size of 0 or less adds no size tag.
            text = data.bold ? $"<b>{text}</b>" : text;
            return data.size > 0 ? $"<size={data.size}>{text}</size>" : text;
        }

        public static void ChangeAlpha(this SpriteRenderer renderer, float alpha)
        {
            Color color = renderer.color;
            color.a = alpha;
            renderer.color = color;
        }

        /// <summary>
        /// A tween of the renderer's alpha to finalAlpha over time.
        /// </summary>
        public static TweenContainer FadeTween(this SpriteRenderer renderer, float time, bool autoPlay, FunctionEnum function, ChangeModes changeMode, float finalAlpha)
        {
            // The getter is read when Play starts, not now, so the fade begins from whatever alpha
            // the renderer has at that moment.
            var tween = new TweenContainer(time, function, finalAlpha, () => renderer.color.a, renderer.ChangeAlpha);
            if (autoPlay)
            {
                tween.Play();
            }

            return tween;
        }
    }
}

namespace Pearl.Tweens
{
    /// <summary>
    /// SimpleAdd: the value moves by plain addition, along the easing, from where it stands to the final value.
    /// </summary>
    public enum ChangeModes
    {
        SimpleAdd
    }

    public class TweenContainer
    {
        private readonly float _duration;
        private readonly FunctionEnum _function;
        private readonly float _final;
        private readonly Func<float> _get;
        private readonly Action<float> _set;
        private Coroutine _routine;

        public event Action<TweenContainer> OnComplete;

        public TweenContainer(float duration, FunctionEnum function, float final, Func<float> get, Action<float> set)
        {
            _duration = duration;
            _function = function;
            _final = final;
            _get = get;
            _set = set;
        }

        public void Play()
        {
            // Stopping first keeps one container from running two coroutines that write the same
            // value.
            Kill();
            _routine = PearlRunner.Instance.StartCoroutine(Run(_get()));
        }

        public void Kill()
        {
            if (_routine != null)
            {
                PearlRunner.Instance.StopCoroutine(_routine);
                _routine = null;
            }
        }

        public void ForceFinish()
        {
            Kill();
            // Writes the final value and fires OnComplete even if the tween never played.
            Finish();
        }

        private IEnumerator Run(float start)
        {
            // Counting starts at one frame's deltaTime, so the first write is already past the
            // start. If the duration is no longer than one frame, the loop is skipped and Finish
            // sets the final value directly. Time is scaled.
            for (float elapsed = Time.deltaTime; elapsed < _duration; elapsed += Time.deltaTime)
            {
                float t = elapsed / _duration;
                // CubicInOut eases both ends: t=0.25 gives 4·0.015625 = 0.0625, and t=0.75 gives 1
                // − 0.5³/2 = 0.9375. Both halves meet at 0.5 when t is 0.5; Linear keeps t as it
                // is.
                t = _function == FunctionEnum.CubicInOut ? t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f : t;
                _set(start + (_final - start) * t);
                yield return null;
            }

            // Cleared before Finish so that a handler calling Play or Kill from OnComplete treats
            // the container as idle and does not stop this ending routine.
            _routine = null;
            Finish();
        }

        private void Finish()
        {
            // Writing the exact final value removes any shortfall left by the last eased frame.
            _set(_final);
            OnComplete?.Invoke(this);
        }
    }
}
