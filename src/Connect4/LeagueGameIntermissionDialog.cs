/*
 * Between league games, fills the InfoText child with round, game and both score totals, then
 * shows the base start dialog.
 */
using UnityEngine;
using TMPro;

namespace Connect4
{
	public class LeagueGameIntermissionDialog : StartGameDialog
	{
		/// <summary>
		/// Must be assigned before ShowDialog, which reads it directly without loading.
		/// </summary>
		public LeagueManager.LeagueSeason season;

		protected override void Awake()
		{
			base.Awake();
		}

		/// <summary>
		/// The opponent comes from the scene's LeagueGameManager. currentRound is shown plus one,
		/// so round 0 reads "Round 1", while the game number is shown as stored.
		/// </summary>
		public override void ShowDialog(System.Action hiddenCallback)
		{
			// get the opponent name
			string opponentName = FindObjectOfType<LeagueGameManager>().opponent.name;

			// get the info text
			TextMeshProUGUI info = transform.FindAnyChild<TextMeshProUGUI>("InfoText");

			// set the dialog info text
			info.text = string.Format(
			"Round {0}\n" +
			"<size=80%>Game {1} of {2}\n" + 
			"<size=60%><color=\"white\"><u>Scores To Date</u>\n" +
			"<color=\"green\">You: {3}\n" +
			"<color=\"orange\">{4}: {5}",
			season.currentRound + 1, season.currentGameNumber, season.gamesPerRound, season.GetScore("Player"), opponentName, season.GetScore(opponentName));

			// show the dialog
			base.ShowDialog(hiddenCallback);
		}
	}
}
