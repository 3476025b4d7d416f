/*
 * Hub menu page. Its Awake only runs the GenericPage setup and adds no behaviour of its own.
 */
using System;
using I2.Loc;
using Pearl;
using Pearl.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace LORDEREL
{
	#region Specific Menu Page : HUB

	public class HUBMenuPage : Pearl.UI.GenericPage
	{
		#region Abstract Methods

		protected override void Awake()
		{
			base.Awake();
		}

		#endregion
	}

	#endregion
}
