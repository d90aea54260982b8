/*
 * Win result dialog: awards 200 gold per opponent difficulty rank (600 at rank 3) and sets two
 * stars. Start hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Connect4
{
	public class GameWonDialog : GameOverDialog 
	{
		void Start () 
		{
			// default state
			gameObject.SetActive (false);
		}

		public override void ShowDialog(GameInfo info, System.Action<DialogResult> hiddenCallback)
		{
			info.goldEarned = 200 * info.aiOpponent.difficultyRank;
			numStars = 2;

			base.ShowDialog(info, hiddenCallback);
		}
	}
}
