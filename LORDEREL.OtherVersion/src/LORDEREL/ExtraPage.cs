/*
 * Generic page whose enable and disable hooks only run the GenericPage behaviour.
 */
using NodeCanvas.Framework;
using Pearl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LORDEREL
{
	/// <summary>
	/// Prevents a second ExtraPage from being added to the same GameObject.
	/// </summary>
	[DisallowMultipleComponent]
	public class ExtraPage : Pearl.UI.GenericPage
	{
		#region Abstract Methods

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }
		
		#endregion
	}
}
