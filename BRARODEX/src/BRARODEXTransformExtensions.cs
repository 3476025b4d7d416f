/*
 * Extension methods that lazily enumerate a transform's direct children, one by index and one
 * through Transform's own enumerator; neither descends into grandchildren.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace BRARODEX
{
    public static class BRARODEXTransformExtensions
    {
        /// <summary>
        /// childCount is read again on every step, so the bound follows the current child count.
        /// </summary>
        public static IEnumerable<Transform> AllChildren(this Transform root)
        {
            for (int i = 0; i < root.childCount; i++)
                yield return root.GetChild(i);
        }

        [PublicAPI, NotNull]
        public static IEnumerable<Transform> Children(this Transform transform)
        {
            foreach (Transform child in transform)
            {
                yield return child;
            }
        }
    }
}
