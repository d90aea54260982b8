/*
 * Plain game mode with no timer: Reset clears the HUD timer display, and the ticks do nothing.
 */
using UnityEngine;

namespace Connect4
{
	public class StandardGameMode : GameMode
	{
		public override string GetDisplayName()
		{
			return "Standard";
		}

		public override void Reset()
		{
			GameHUD.SetTimerDisplay();
		}

		public override void UpdateTick()
		{
		}

		public override void MoveTick()
		{
		}
	}

}
