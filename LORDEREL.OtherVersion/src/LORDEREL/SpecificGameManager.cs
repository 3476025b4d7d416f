/*
 * Game manager subclass that offers a typed accessor for the shared instance and the
 * UseBramedexAccounts switch.
 */
using Newtonsoft.Json.Linq;
using Pearl;
using UnityEngine;
using UnityEngine.Events;
using LORDEREL.UI;
using Newtonsoft.Json;

namespace LORDEREL
{
	[DisallowMultipleComponent]
	public class SpecificGameManager : GameManager
	{
		#region Public methods and operators

		public static bool GetIstance(out SpecificGameManager result)
		{
			if (Instance is SpecificGameManager)
			{
				result = (SpecificGameManager)Instance;
				return true;
			}
			else
			{
				result = null;
				return false;
			}
		}

		#endregion
		
		#region Static Properties

		public static bool UseBramedexAccounts
		{
			// A constant false, which keeps UserManager from loading, restoring or using account
			// data.
			get { return false; }
		}

		#endregion
	}
}
