/*
 * Shows the details of the next league game (round, league, difficulty, player position, game mode
 * and opponent) and reports whether the player chose to continue. ShowDialog stores the season,
 * opponent and callback before filling the text, since DisplayOpponentDetails and DifficultyText
 * read the stored season. Both buttons hide the dialog first and call the callback only once the
 * hide tween completes, passing true for Continue and false for Cancel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Connect4 {
	public class StartLeagueGameDialog : MonoBehaviour {

		private LeagueManager.LeagueSeason season;
		private AIOpponent opponent;

		[SerializeField] private TweenDialog tweenDialog;
		private Action<bool> hiddenCallback;

		private Image opponentAvatar;
		private TMPro.TextMeshProUGUI titleText;
		private TMPro.TextMeshProUGUI seasonStartedText;
		private TMPro.TextMeshProUGUI positionText;
		private TMPro.TextMeshProUGUI gameModeText;
		private TMPro.TextMeshProUGUI leagueText;
		private TMPro.TextMeshProUGUI difficultyText;
		private TMPro.TextMeshProUGUI roundText;
		private TMPro.TextMeshProUGUI opponentNameText;

		[SerializeField] private OpponentSkillDetailsWindow opponentSkillDetailsWindow;


		private void Awake() {
			opponentAvatar = transform.FindAnyChild<Image>("LeagueOpponentAvatar");
			opponentNameText = transform.FindAnyChild<TMPro.TextMeshProUGUI>("LeagueOpponentNameText");
			seasonStartedText = transform.FindAnyChild<TMPro.TextMeshProUGUI>("SeasonStartedText");
			leagueText = transform.FindAnyChild<TMPro.TextMeshProUGUI>("LeagueText");
			difficultyText = transform.FindAnyChild<TMPro.TextMeshProUGUI>("DifficultyText");
			roundText = transform.FindAnyChild<TMPro.TextMeshProUGUI>("RoundText");
			gameModeText = transform.FindAnyChild<TMPro.TextMeshProUGUI>("GameModeText");
			titleText = transform.FindAnyChild<TMPro.TextMeshProUGUI>("Title");
			positionText = transform.FindAnyChild<TMPro.TextMeshProUGUI>("PositionText");
			// The serialized reference is replaced by this lookup, so the child named here is the
			// window actually used.
			opponentSkillDetailsWindow = transform.FindAnyChild<OpponentSkillDetailsWindow>("LeagueOpponentSkillDetailsWindow");


			transform.FindAnyChild<Button>("ContinueButton").onClick.AddListener(() => {
				tweenDialog.HideDialog(() => {
					if (hiddenCallback != null) {
						hiddenCallback(true);
					}
				});
			});

			transform.FindAnyChild<Button>("CancelButton").onClick.AddListener(() => {
				tweenDialog.HideDialog(() => {
					if (hiddenCallback != null) {
						hiddenCallback(false);
					}
				});
			});
		}


		public void ShowDialog(AIOpponent opponent, LeagueManager.LeagueSeason season, Action<bool> hiddenCallback = null) {
			this.season = season;
			this.opponent = opponent;
			this.hiddenCallback = hiddenCallback;

			tweenDialog.ShowDialog();
			DisplayOpponentDetails(opponent);
		}


		public void DisplayOpponentDetails(AIOpponent opponent) {
			// Rounds are stored from zero and shown from one, so a currentRound of 0 displays as
			// "Round 1".
			titleText.text = "Round " + (season.currentRound + 1);
			seasonStartedText.text = string.Format("Start Date: {0}", season.dateStarted.ToShortDateString());
			// The league number picks the crown sprite index, and its name comes from
			// LeagueManager.
			leagueText.text = string.Format("League: <sprite=\"Crowns\" index={0}> {1}", season.league, LeagueManager.instance.GetLeagueName(season.league));
			difficultyText.text = DifficultyText();
			// A position of zero or less means the player has no standing yet and is shown as
			// "n/a".
			positionText.text = string.Format("Current League Position: {0}", season.GetPosition("Player") > 0 ? season.GetPosition("Player").ToString() : "n/a");
			roundText.text = string.Format("Round: {0} of {1} - Game: {2} of {3}", season.currentRound + 1, LeagueManager.instance.GetRoundsCount(), season.currentGameNumber, season.gamesPerRound);
			gameModeText.text = season.gameMode.GetDisplayName();
			
			opponentAvatar.sprite = opponent.avatar;
			opponentNameText.text = opponent.name;
			// An empty action is passed as the window's callback, so nothing follows when it
			// finishes.
			opponentSkillDetailsWindow.Show(opponent, () => { });
		}


		private string DifficultyText() {
			string difficultyText = "Difficulty: ";

			// include difficulty star badges, if not Standard mode
			if (season.gameMode.GetDisplayName() == "Standard") {
				difficultyText += "n/a";
			}
			else {
				// convert difficulty rank to star sprite(s) to indicate season difficulty
				for (int i = 0; i <= season.difficulty; i++) {
					difficultyText += "<sprite=\"star big\" index=0>";
				}
				// add difficulty friendlyName
				difficultyText += LeagueManager.instance.GetDifficultyName(season.difficulty);
			}
			return difficultyText;
		}
	}
}
