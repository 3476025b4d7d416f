/*
 * A list Unity can serialize: the live data is kept in a non-serialized List<T>, copied into the
 * _items array before serialization and rebuilt from it afterwards. Every IList member except
 * Clear first calls AwakeEditor, so in the editor outside play mode the list is loaded from _items
 * on first use. In play mode a missing list is simply created empty by Data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using UnityEngine;

namespace BRARODEX
{
    [PublicAPI]
    [Serializable]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class SRList<T> : IList<T>, ISerializationCallbackReceiver
    {
        /// <summary>
        /// Because this is an iterator, AwakeEditor and the enumeration run only on the first
        /// MoveNext, not when GetEnumerator is called.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            AwakeEditor();
            foreach (var val in Data)
                yield return val;
        }

        [NonSerialized] private List<T> _backing;

        /// <summary>
        /// Creates an empty list on demand, so callers never get null, even before deserialization
        /// has run.
        /// </summary>
        private List<T> Data
        {
            get
            {
                if (_backing == null)
                    _backing = new List<T>();
                return _backing;
            }
        }

        [SerializeField] private T[] _items;

        [SerializeField, UsedImplicitly, PublicAPI] private List<T> _list = new List<T>();

        public void Sort()
        {
            Data.Sort();
        }

        public void Sort(IComparer<T> comparer)
        {
            Data.Sort(comparer);
        }

        public void Sort(Comparison<T> comparer)
        {
            Data.Sort((l, r) => comparer(l, r));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            AwakeEditor();
            return Data.GetEnumerator();
        }

        public void Add(T item)
        {
            AwakeEditor();
            Data.Add(item);
        }

        /// <summary>
        /// Drops both stores without loading anything. The next access rebuilds an empty list, from
        /// an empty _items outside play mode or through Data in play mode.
        /// </summary>
        public void Clear()
        {
            _backing = null;
            _items = null;
        }

        public bool Contains(T item)
        {
            AwakeEditor();
            return Data.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            AwakeEditor();
            Data.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            AwakeEditor();
            return Data.Remove(item);
        }

        public int Count
        {
            get
            {
                AwakeEditor();
                return Data.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                AwakeEditor();
                return ((IList<T>) Data).IsReadOnly;
            }
        }

        public int IndexOf(T item)
        {
            AwakeEditor();
            return Data.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            AwakeEditor();
            Data.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            AwakeEditor();
            Data.RemoveAt(index);
        }

        public T this[int index]
        {
            get
            {
                AwakeEditor();
                return Data[index];
            }
            set
            {
                AwakeEditor();
                Data[index] = value;
            }
        }

        /// <summary>
        /// Loads first so that a list untouched in the editor writes back its existing items
        /// instead of overwriting _items with an empty array.
        /// </summary>
        public void OnBeforeSerialize()
        {
            AwakeEditor();
            _items = Data.ToArray();
        }


        /// <summary>
        /// Outside play mode the first access loads the list from _items; later changes stay in the list
        /// until OnBeforeSerialize copies them into _items.
        /// </summary>
        private void AwakeEditor()
        {
            if (!Application.isPlaying && _backing == null)
            {
                OnAfterDeserialize();
            }
        }

        /// <summary>
        /// A null _items counts as empty. The list is rebuilt from scratch, which discards any
        /// changes in _backing that were not yet copied out.
        /// </summary>
        public void OnAfterDeserialize()
        {
            _items = _items ?? new T[0];
            _backing = new List<T>();
            foreach (var item in _items)
                _backing.Add(item);
        }
    }
}
