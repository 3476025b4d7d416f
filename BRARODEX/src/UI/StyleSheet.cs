/*
 * Maps string keys to serialized Style entries. The list is edited as data, and GetStyle answers
 * from a dictionary that is built on first use or rebuilt by Recalculate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BRARODEX.UI
{
    /// <summary>
    /// Named styles; components read them through a lookup that Recalculate builds from the entries.
    /// </summary>
    public class StyleSheet : ScriptableObject
    {
        [Serializable]
        public class Style
        {
            public string key;
            public Color color = Color.white;
        }

        [SerializeField] private List<Style> styles = new List<Style>();

        private Dictionary<string, Style> _lookup;

        public Style GetStyle(string key)
        {
            if (_lookup == null)
            {
                Recalculate();
            }

            // A null key returns null before reaching the dictionary.
            return key != null && _lookup.TryGetValue(key, out Style style) ? style : null;
        }

        public void Clear()
        {
            // Leaves an empty, non-null lookup, so GetStyle returns null for every key until
            // Recalculate runs.
            _lookup = new Dictionary<string, Style>();
        }

        public void Recalculate()
        {
            _lookup = new Dictionary<string, Style>();
            foreach (Style style in styles)
            {
                // Assigning through the indexer means a repeated key keeps the later entry.
                _lookup[style.key] = style;
            }
        }
    }
}
