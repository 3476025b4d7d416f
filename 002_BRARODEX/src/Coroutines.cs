using System.Collections;
using System.Collections.Generic;

namespace BRARODEX
{
    public static class Coroutines
    {
        /// <summary>
        /// Runs each coroutine to completion, in order, before starting the next.
        /// </summary>
        public static IEnumerator Append(params IEnumerator[] coroutines)
        {
            foreach (IEnumerator coroutine in coroutines)
                while (coroutine.MoveNext())
                    yield return coroutine.Current;
        }
    }
}
