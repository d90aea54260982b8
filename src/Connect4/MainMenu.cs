/*
 * Wires the main menu's buttons in Awake, each finding its target by child name and opening a
 * dialog, a panel, the store or a scene change when clicked. Start requests and shows a banner ad
 * only if none exists yet, then briefly activates the settings dialog so its saved settings load
 * before it is hidden again. LoadGame records which start-game dialog to use and fades into the
 * single player scene, while ShowDailyBonusMessage builds a three-part reward message.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System.Collections;


namespace Connect4 {
	public class MainMenu : MonoBehaviour {
		private Button singleGameButton;
		private Button leagueGameButton;

		public MessageBox messageBox;

		private Store store;

		private void Awake() {
			messageBox = transform.FindAnyChild<MessageBox>("MessageBox");

			transform.FindAnyChild<Button>("ChooseCounterButton").onClick.AddListener(
				() => {
					ChooseCounterDialog.Show();
				}
			);

			leagueGameButton = transform.FindAnyChild<Button>("LeagueGameButton");
			// League games need an authenticated backend session; otherwise a connection-required
			// dialog is shown instead of the league panel.
			leagueGameButton.onClick.AddListener(
				() => {
					if (GameSparks.Core.GS.Authenticated) {
						// Moving the button to the last sibling draws it above the other menu
						// buttons while its panel scales in.
						leagueGameButton.transform.SetAsLastSibling();
						transform.FindAnyChild<TweenScaleDialog>("LeagueGamesButtonPanel").ShowDialog();
					}
					else {
						LeagueManager.ShowInternetConnectionRequiredDialog();
					}
				}
			);

			singleGameButton = transform.FindAnyChild<Button>("SingleGameButton");
			singleGameButton.onClick.AddListener(
				() => {
					singleGameButton.transform.SetAsLastSibling();
					transform.FindAnyChild<TweenScaleDialog>("SingleGamesButtonPanel").ShowDialog();
				}
			);

			transform.FindAnyChild<Button>("ExitButton").onClick.AddListener(
				() => {
					Fader.FadeOut(1f, () => { 
						Application.Quit();
					});
				}
			);

			store = transform.FindAnyChild<Store>("Store");
			transform.FindAnyChild<Button>("ShowStoreButton").onClick.AddListener(
				() => {
					store.Show(null);
				}
			);

			transform.FindAnyChild<Button>("ShowSettingsButton").onClick.AddListener(
				delegate {
					transform.FindAnyChild<SettingsDialog>("SettingsDialog").ShowDialog();
				}
			);

			// Sends the "GRANT_CURRENCY_1" event with an AMOUNT of 500 and only logs whether the
			// request reported errors.
			transform.FindAnyChild<Button>("AddCurrencyButton").onClick.AddListener(
				() => {
					new LogEventRequest()
						.SetEventKey("GRANT_CURRENCY_1")
						.SetEventAttribute("AMOUNT", 500)
						.Send((response) => {
							if (!response.HasErrors) {
								Debug.Log("added gold");
							}
							else {
								Debug.Log("error adding gold");
							}
						});
				}
			);
		}

		
		private IEnumerator Start() {
			if (AdManager.bannerView == null) {
				AdManager.RequestBanner();
				AdManager.ShowBanner();
			}

			transform.FindAnyChild<SettingsDialog>("SettingsDialog").gameObject.SetActive(true);
			// Waits one frame after activation so the dialog has run its startup before
			// LoadSettings is called, then hides it again.
			yield return null;
			transform.FindAnyChild<SettingsDialog>("SettingsDialog").LoadSettings();
			transform.FindAnyChild<SettingsDialog>("SettingsDialog").gameObject.SetActive(false);
		}


		// this is called when any scene has finished loading, 
		// excludes this main menu scene on the intial load, but does include it on return to the MainMenu.
		private void OnLevelWasLoaded(int levelNum) {
			if (SceneManager.GetActiveScene().name == "Opening Menu") {
				Fader.FadeIn(1f);
			}
		}


		public void LoadGame(string startGameDialogName) {
			PlayerPrefs.SetString("StartGameDialog", startGameDialogName);		// used by Game script to determine what to do, if anything, when game finishes.
			
			// The preference is written before the fade starts, so it is already stored when the
			// new scene loads.
			Fader.FadeOut(1f, () => SceneManager.LoadScene("Single Player Game"));
		}



		public void ShowDailyBonusMessage(string reward) {
			// no reward to show...
			if (reward == string.Empty) {
				return;
			}

			messageBox.ShowMessage("Loyalty Reward!", 30, true, null,
				new GameObject[] {
					messageBox.CreateTextObject(string.Format("\n{0}\n", reward), 48).gameObject,		// reward text
					messageBox.CreateImageObject(1, 100, 100).gameObject,								// gold coin image
					messageBox.CreateTextObject("\nPlay again tomorrow for another daily reward\n", 26).gameObject		// encourage play again tomorrow text
				}
			);
		}
	}
}
