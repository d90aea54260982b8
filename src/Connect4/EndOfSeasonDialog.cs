/*
 * End-of-season results dialog. Show clears the result texts, brings the HUD forward and tweens
 * the dialog in. Once it is shown, it loads the season, asks the server to raise the highest
 * league if earned, and hands the texts and league table button to DialogStars to reveal. While
 * active it listens for server script messages and answers the league-advanced one with a
 * congratulation box after one second. Closing hides the dialog, then calls the callback given to
 * Show.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks.Api.Messages;

namespace Connect4
{
	public class EndOfSeasonDialog : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so it refers to whichever dialog awoke last.
		/// </summary>
		public static EndOfSeasonDialog instance;

		TextMeshProUGUI finalPositionText;
		TextMeshProUGUI totalPointsText;
		TextMeshProUGUI prizeMoneyText;
		TextMeshProUGUI bonusRewardText;
		Button leagueTableButton;
		Button closeButton;

		System.Action hiddenCallback;

		void Awake()
		{
			instance = this;

			finalPositionText = transform.FindAnyChild<TextMeshProUGUI>("FinalPositionText");
			totalPointsText = transform.FindAnyChild<TextMeshProUGUI>("TotalPointsText");
			prizeMoneyText = transform.FindAnyChild<TextMeshProUGUI>("PrizeMoneyText");
			bonusRewardText = transform.FindAnyChild<TextMeshProUGUI>("BonusRewardText");

			// add listener for close button
			transform.FindAnyChild<Button>("CloseButton").onClick.AddListener(() => { GetComponent<TweenDialog>().HideDialog(() => { hiddenCallback.Invoke(); }); });

			// add listener for league table button
			leagueTableButton = transform.FindAnyChild<Button>("LeagueTableButton");
			leagueTableButton.onClick.AddListener(() => { LeagueTableDialog.instance.Show(GetComponentInParent<Canvas>()); });
		}

		void Start () 
		{
			// default state
			gameObject.SetActive (false);

		}

		/// <summary>
		/// Subscribing here and removing in OnDisable keeps the listener attached only while the
		/// object is active.
		/// </summary>
		private void OnEnable()
		{
			// listen for messages
			ScriptMessage.Listener += HandleMessages;
		}
		
		private void OnDisable()
		{
			// remove message listener
			ScriptMessage.Listener -= HandleMessages;
		}

		public void Show(LeagueGameManager gameManager, System.Action hiddenCallback)
		{
			this.hiddenCallback = hiddenCallback;

			// The button stays hidden until DialogStars reactivates it at the end of the reveal.
			leagueTableButton.gameObject.SetActive(false);

			finalPositionText.SetText(string.Empty);
			totalPointsText.SetText(string.Empty);
			prizeMoneyText.SetText(string.Empty);
			bonusRewardText.SetText(string.Empty);

			// move the HUD to the front of other UI elements
			GameHUD.BringToFront();

			// show the dialog
			GetComponent<TweenDialog>().ShowDialog(() =>
			{
				LeagueManager.LeagueSeason.Load((LeagueManager.LeagueSeason response) =>
				{
					// see if the player has unlocked the next season
					CheckUnlockNextSeason(response);

					// start the stars bursting
					GetComponentInChildren<DialogStars>().DoStars(response, finalPositionText, totalPointsText, prizeMoneyText, bonusRewardText, leagueTableButton);
				});
			});
		}

		/// <summary>
		/// League 2 returns at once. Below it, only a 1st-place finish sends league + 1; for
		/// example, winning league 0 requests league 1.
		/// </summary>
		void CheckUnlockNextSeason(LeagueManager.LeagueSeason season)
		{
			// this is the max. league
			if(season.league >= 2)
			{
				return;
			}

			// only the league winner unlocks the next league
			if (season.GetPosition("Player") < 2)
			{
				new LogEventRequest_SET_HIGHEST_LEAGUE().Set_LEAGUE_NUMBER(season.league+1).Send((response) =>
				{
				});
			}
		}

		private void HandleMessages(ScriptMessage message)
		{
			if (message.ExtCode == "LEAGUE_ADVANCED_MESSAGE")
			{
				StartCoroutine(ShowNewSeasonUnlockedDialog());
			}
		}

		private IEnumerator ShowNewSeasonUnlockedDialog()
		{
			yield return Yield.GetWaitForSeconds(1.0f);

			MessageBoxNew.instance.Show("Congratulations!\nYou unlocked the next league difficulty", MessageBoxNew.Options.button_okay);
		}
	}
}
