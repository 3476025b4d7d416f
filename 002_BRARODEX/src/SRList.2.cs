using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace BRARODEX
{
    [PublicAPI]
    [Serializable]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class SRList<T> : IList<T>, ISerializationCallbackReceiver
    {
        /// <summary>
        /// Serialized by Unity with the scene, so contents survive save and load.
        /// </summary>
        [SerializeField, UsedImplicitly, PublicAPI] private List<T> _list = new List<T>();

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            // Disposing the list enumerator ends iteration cleanly even when the caller stops
            // early.
            using (var itr = _list.GetEnumerator())
            {
                while (itr.MoveNext())
                {
                    yield return itr.Current;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic path reuses the generic enumerator so both behave the same.
            return ((IEnumerable<T>)this).GetEnumerator();
        }
    }
}
