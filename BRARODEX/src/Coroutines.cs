/*
 * Helpers that compose coroutine enumerators: one runs several in sequence, and the other yields a
 * wait handle before a routine.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace BRARODEX
{
    [PublicAPI]
    public static class Coroutines
    {
        /// <summary>
        /// Drains each coroutine fully in array order before starting the next; an empty array
        /// yields nothing.
        /// </summary>
        public static IEnumerator Append(params IEnumerator[] coroutines)
        {
            foreach (IEnumerator coroutine in coroutines)
                while (coroutine.MoveNext())
                    yield return coroutine.Current;
        }

        public static IEnumerator DoAfter(WaitHandle waitHandle, IEnumerator routine)
        {
            yield return waitHandle;
            yield return routine;
        }
    }
}
