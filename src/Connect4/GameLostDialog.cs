/*
 * Loss result dialog: awards 50 gold per opponent difficulty rank and leaves numStars unchanged
 * before the shared display.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Connect4
{
	public class GameLostDialog : GameOverDialog 
	{
		public override void ShowDialog(GameInfo info, System.Action<DialogResult> hiddenCallback)
		{
			// reward
			info.goldEarned = 50 * info.aiOpponent.difficultyRank;

			base.ShowDialog(info, hiddenCallback);
		}
	}
}
