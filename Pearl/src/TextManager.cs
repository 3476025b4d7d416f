using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Pearl
{
    /// <summary>
    /// Shows a text on the TMP_Text beside it; "{name}" in the text shows the variable of that name.
    /// </summary>
    public class TextManager : MonoBehaviour
    {
        private static readonly Dictionary<string, string> Variables = new Dictionary<string, string>();
        private static readonly Dictionary<string, Dictionary<string, string[]>> Tables = new Dictionary<string, Dictionary<string, string[]>>();

        [SerializeField] private string text;

        protected void Awake()
        {
            Show();
        }

        public void SetText(string newText)
        {
            text = newText;
            Show();
        }

        private void Show()
        {
            var label = GetComponent<TMP_Text>();
            if (label)
            {
                label.SetText(Variables.Aggregate(text ?? string.Empty, (t, v) => t.Replace("{" + v.Key + "}", v.Value)));
            }
        }

        public static void SetVariableString(string variable, string value)
        {
            Variables[variable] = value;
            foreach (TextManager textManager in FindObjectsOfType<TextManager>(true))
            {
                textManager.Show();
            }
        }

        /// <summary>
        /// The key's text in the current language, from the table Resources/Localization/TABLE (a tab-separated file: a
        /// key column, then a column per language). A missing text is the key itself with fallbackToKey, else empty.
        /// </summary>
        public static string GetStringLocalize(string table, string key, bool fallbackToKey)
        {
            if (!Tables.TryGetValue(table, out var rows))
            {
                TextAsset asset = Resources.Load<TextAsset>("Localization/" + table);
                Tables[table] = rows = (asset?.text ?? string.Empty).Split('\n').Select(l => l.TrimEnd('\r').Split('\t'))
                    .Where(cells => cells.Length > 1).GroupBy(cells => cells[0]).ToDictionary(g => g.Key, g => g.First());
            }

            int column = rows.TryGetValue("key", out string[] header) ? Array.IndexOf(header, LocalizationManager.Language.ToString()) : -1;
            string value = column > 0 && rows.TryGetValue(key, out string[] cells) && column < cells.Length ? cells[column] : null;
            return value ?? (fallbackToKey ? key : string.Empty);
        }
    }

    /// <summary>
    /// How a text is set out: its size and style.
    /// </summary>
    [Serializable]
    public struct TextData
    {
        public int size;
        public bool bold;
    }

    public static class LocalizationManager
    {
        internal const string PrefsKey = "language";
        private static SystemLanguage? _language;

        /// <summary>
        /// The language of the texts; until it is set, the one the options saved, else English.
        /// </summary>
        public static SystemLanguage Language
        {
            get => _language ??= PlayerPrefs.GetString(PrefsKey, nameof(SystemLanguage.English)).ParseEnum<SystemLanguage>();
            set => _language = value;
        }
    }
}

namespace Pearl.Ink
{
    /// <summary>
    /// A line of a story: the key of its text in the story's table.
    /// </summary>
    [Serializable]
    public struct StoryIndex
    {
        public string story;
        public string index;

        public string GetSingleText() => TextManager.GetStringLocalize(story, index, true);
    }
}
