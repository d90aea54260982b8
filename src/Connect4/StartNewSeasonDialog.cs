/*
 * Lets the player pick a league, game mode and difficulty for a new league season and pays for it
 * with an entry ticket. ShowDialog locks the upper league toggles and unlocks them once the
 * backend reports the highest league reached. Start leads to UseEntryTicket, which asks for
 * confirmation and consumes one ticket for the chosen league; only on success does StartSeason
 * configure the selected game mode and hide the dialog. The selection properties read whichever
 * toggles are on at the moment they are called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace Connect4 {
	public class StartNewSeasonDialog : MonoBehaviour {
		private const int timeLimitStandard = 0;

		[SerializeField]
		private TweenDialog tweenDialog;
		private Action hiddenCallback;

		private Toggle[] leagueToggles;
		private Toggle[] gameModeToggles;
		private ToggleGroup difficultyStars;
		private Toggle[] difficultyToggles;
		private Button startButton;
		private Button cancelButton;


		private void Awake() {

			startButton = transform.FindAnyChild<Button>("StartButton");
			startButton.onClick.AddListener(UseEntryTicket);

			cancelButton = transform.FindAnyChild<Button>("CancelButton");
			cancelButton.onClick.AddListener(() => {
				tweenDialog.HideDialog();
				// Cancel leaves for the opening menu scene without calling the hidden callback.
				Fader.FadeOut(1f, () => SceneManager.LoadScene("Opening Menu"));
			});

			leagueToggles = transform.FindAnyChild<ToggleGroup>("Leagues").GetComponentsInChildren<Toggle>();
			difficultyStars = transform.FindAnyChild<ToggleGroup>("StarGrid");
			difficultyToggles = difficultyStars.GetComponentsInChildren<Toggle>();
			gameModeToggles = transform.FindAnyChild<ToggleGroup>("GameModes").GetComponentsInChildren<Toggle>();

			// Choosing the first game mode forces the lowest difficulty and makes the star grid
			// non-interactive; choosing another mode makes it interactive again.
			gameModeToggles[0].onValueChanged.AddListener(
				delegate(bool isOn) {
				if (gameModeToggles[0].isOn) {
					difficultyToggles[0].isOn = true;
				}
				difficultyStars.GetComponentInParent<CanvasGroup>().interactable = !gameModeToggles[0].isOn;
			});

			gameObject.SetActive(false);
		}




		public void ShowDialog(Action hiddenCallback = null) {
			SetToggleInteractive(1, false);
			SetToggleInteractive(2, false);

			this.hiddenCallback = hiddenCallback;
			// The dialog appears at once while this request runs, so toggles 1 and 2 stay locked
			// until the reply arrives; a HighestLeague of 1 unlocks toggle 1 only, and toggle 0 is
			// never locked here.
			new LogEventRequest_GET_HIGHEST_LEAGUE().Send((response) => {
				for (int i = 1; i < 3; i++) {
					if (response.ScriptData.GetInt("HighestLeague") >= i) {
						SetToggleInteractive(i, true);
					}
				}
			});
			tweenDialog.ShowDialog();
		}


		// starts the season once an entry ticket has been used
		private void StartSeason() {
			// Only timed modes get a time limit, taken from timeLimit for the selected difficulty.
			if (gameMode.GetType() == typeof(TimedGameMode) || gameMode.GetType() == typeof(TimedTurnsGameMode)) {
				((TimedGameMode)gameMode).timeLimit = timeLimit;
			}
			gameMode.difficulty = difficulty;
			tweenDialog.HideDialog(() => {
				if (hiddenCallback != null) {
					hiddenCallback();
				}
			});
		}


		public int difficulty {
			get {
				// Returns the index of the first toggle that is on, which serves as the difficulty
				// rank.
				for(int i = 0; i < difficultyToggles.Length; i++) {
					if (difficultyToggles[i].isOn) {
						return i;
					}
				}
				throw new UnityException("No difficulty toggle selected - shouldn't ever happen.");
			}
		}


		public int League {
			get {
				for(int i = 0; i < leagueToggles.Length; i++) {
					if (leagueToggles[i].isOn) {
						// The league number comes from the toggle's ToggleData, not from its
						// position in the group.
						return leagueToggles[i].GetComponent<ToggleData>().data;
					}
				}
				throw new UnityException("No league toggle selected - shouldn't ever happen.");
			}
		}


		public GameMode gameMode {
			get {
				foreach (var toggle in gameModeToggles) {
					if (toggle.isOn) {
						// The mode name is the toggle's object name with " Toggle" removed, so a
						// toggle named "X Toggle" asks GameModeManager for "X".
						return GameModeManager.GetGameMode(toggle.name.Replace(" Toggle", string.Empty), difficulty);
					}
				}
				throw new UnityException("No gameMode toggle selected - shouldn't ever happen.");
			}
		}

		public int timeLimit {
			get {
				foreach (Toggle toggle in gameModeToggles) {
					if (toggle.isOn) {
						ToggleIntArrayData toggleIntArrayData = toggle.GetComponent<ToggleIntArrayData>();

						if (toggleIntArrayData != null) {
							// The selected difficulty indexes the mode's values, so difficulty 2
							// reads values[2]; modes without ToggleIntArrayData fall through to
							// the standard limit of 0.
							return toggleIntArrayData.values[difficulty];
						}
					}
				}

				return timeLimitStandard;
			}
		}



		private void UseEntryTicket() {

			string ticketCode = string.Empty;

			// Leagues 0, 1 and 2 map to the bronze, silver and gold ticket codes; any other number
			// leaves the code empty.
			switch (League) {
			case 0:
				ticketCode = "BRONZE_LEAGUE_TICKET";
				break;
			case 1:
				ticketCode = "SILVER_LEAGUE_TICKET";
				break;
			case 2:
				ticketCode = "GOLD_LEAGUE_TICKET";
				break;
			};

			// The league number is reused as the Tickets sprite index, and the league name fills
			// the heading.
			string message = string.Format(
				"<size=40>{1} League\n<size=256><sprite=\"Tickets\" index={0}>\n<size=36>Do you want to use one of your entry tickets to enter a new league season?",
				League,
				LeagueManager.instance.GetLeagueName(League)
			);

			MessageBoxNew.instance.Show(
				message,
				(result) => {
					if (result == DialogResult.yes) {
						new ConsumeVirtualGoodRequest()
							.SetQuantity(1)
							.SetShortCode(ticketCode)
							.Send(
								(response) => {
									StartSeason();
								},
								(errResponse) => {
									MessageBoxNew.instance.Show(
										string.Format("You do not own the correct entry ticket for the {0} league.\n\nYou can obtain one for gold in the in game store", LeagueManager.instance.GetLeagueName(League)),
										MessageBoxNew.Options.button_okay
									);
									Debug.Log(errResponse.JSONString);
								}
							);
					}
				}
			);
		}


		private void SetToggleInteractive(int toggleIndex, bool interactive) {
			leagueToggles[toggleIndex].interactable = interactive;
			leagueToggles[toggleIndex].transform.FindAnyChild<Image>("Padlock").gameObject.SetActive(!interactive);
		}
	}
}
