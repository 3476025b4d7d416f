using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BRARODEX
{
    public static class BRARODEXTransformExtensions
    {
        /// <summary>
        /// Direct children only, in sibling order; childCount is re-read every step.
        /// </summary>
        public static IEnumerable<Transform> AllChildren(this Transform root)
        {
            for (int i = 0; i < root.childCount; i++)
                yield return root.GetChild(i);
        }
    }
}
