/*
 * Draw result dialog: awards 100 gold per opponent difficulty rank and sets one star before the
 * shared game-over display. Start hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Connect4
{
	public class GameDrawnDialog : GameOverDialog 
	{
		void Start () 
		{
			// default state
			gameObject.SetActive (false);
		}

		public override void ShowDialog(GameInfo info, System.Action<DialogResult> hiddenCallback)
		{
			info.goldEarned = 100 * info.aiOpponent.difficultyRank;
			numStars = 1;

			base.ShowDialog(info, hiddenCallback);
		}
	}
}
