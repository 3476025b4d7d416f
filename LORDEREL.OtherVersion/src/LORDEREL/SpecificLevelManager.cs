/*
 * Level manager subclass whose lifecycle, game-over and pause overrides only call the LevelManager
 * behaviour.
 */
using Pearl;

namespace LORDEREL
{
	public class SpecificLevelManager : LevelManager
	{
		#region Instance Methods

		//
		// Summary:
		//     Start is called on the frame when a script is enabled just before any of the
		//     Update methods is called the first time.
		protected override void Start()
		{
			base.Start();
		}

		//
		// Summary:
		//     This function is called when the MonoBehaviour will be destroyed.
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		protected override void OnGameOver()
		{
			base.OnGameOver();
		}
		
		
		/// <summary>
		/// typePause is a read-only in parameter, passed to the base unchanged. UnpauseInternal
		/// does the same.
		/// </summary>
		public override void PauseInternal(in string typePause)
		{
			base.PauseInternal(typePause);
		}

		
		public override void UnpauseInternal(in string typePause)
		{
			base.UnpauseInternal(typePause);
		}
		#endregion
	}
}
