using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BRARODEX
{
    using UnityEngine;

    public static class BRARODEXTransformExtensions
    {
        /// <summary>
        /// Enumeration is lazy, so children are read as the caller iterates.
        /// </summary>
        [PublicAPI, NotNull]
        public static IEnumerable<Transform> Children(this Transform transform)
        {
            // Iterating a Transform yields its direct children only, not deeper descendants.
            foreach (Transform child in transform)
            {
                yield return child;
            }
        }
    }
}
