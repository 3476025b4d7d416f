/*
 * Condition task that passes only when an active UserManager has useAccount enabled.
 */
using LORDEREL;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

namespace LORDEREL
{
	[Category("Pearl")]
	public class UserAccountCheck : ConditionTask
	{
		protected override bool OnCheck()
		{
			return UserManager.UseAccount;
		}
	}
}
