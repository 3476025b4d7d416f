using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace BRARODEX
{
    using UnityEngine;

    [PublicAPI]
    public static class Coroutines
    {
        public static IEnumerator DoAfter(WaitHandle waitHandle, IEnumerator routine)
        {
            // Unity resumes this routine only once the handle completes, so the routine below
            // never starts before that.
            yield return waitHandle;
            yield return routine;
        }
    }
}
