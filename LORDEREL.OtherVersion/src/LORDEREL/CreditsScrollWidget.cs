/*
 * Defines one serializable credits entry: a name, optionally flagged as a category.
 */
using System;
using UnityEngine;

namespace LORDEREL
{
	public class CreditsScrollWidget : MonoBehaviour
	{
		[Serializable]
		public struct CreditInfo
		{
			public bool isCategory;
			public string name;
		}
	}
}
