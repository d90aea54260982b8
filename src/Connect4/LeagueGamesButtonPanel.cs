using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;

namespace Connect4
{
	public class LeagueGamesButtonPanel : ButtonsPanel
	{
		Button startSeasonButton;
		Button continueSeasonButton;
		Button leagueTableButton;

		/// <summary>
		/// These stay at false and null until the OnEnable request answers. Before then, Start
		/// Season skips the abandon confirmation.
		/// </summary>
		bool exists;
		System.DateTime? ended;

		protected override void Awake()
		{
			base.Awake();

			startSeasonButton = transform.FindAnyChild<Button>("StartSeason");
			continueSeasonButton = transform.FindAnyChild<Button>("ContinueSeason");
			leagueTableButton = transform.FindAnyChild<Button>("LeagueTable");

			startSeasonButton.onClick.AddListener(() =>
			{
				if(GS.Authenticated == false)
				{
					LeagueManager.ShowInternetConnectionRequiredDialog();
					return;
				}

				// if the player has a season started and we are trying to start a new one
				if(exists && ended == null)
				{
					LeagueManager.ShowConfirmAbandonSeasonDialog((DialogResult result) => 
					{
						if(result == DialogResult.no)
						{
							return;
						}

						DoStartNewSeason();
					});

				} else {

					DoStartNewSeason();	
				}
			});


			continueSeasonButton.onClick.AddListener(() =>
			{
				if(GS.Authenticated == false)
				{
					LeagueManager.ShowInternetConnectionRequiredDialog();
					return;
				}

				Fader.FadeOut(1.0f, () => {SceneManager.LoadScene("League Game");});
			});

			leagueTableButton.onClick.AddListener(() =>
			{ 
				LeagueTableDialog.instance.Show(GetComponentInParent<Canvas>());
			});
		}

		void OnEnable()
		{
			if(GameSparksManager.authenticated == false){ return;}

			// The response decides which buttons are usable. Continue needs an unfinished season,
			// and the table needs any season.
			new LogEventRequest_GET_SEASON_FIELD_VALUE().Set_FIELD_NAME("dateEnded").Send((response) => 
				{
					exists = response.ScriptData.GetBoolean("seasonExists").GetValueOrDefault();
					ended = response.ScriptData.GetDate("dateEnded");
					
					continueSeasonButton.interactable = exists && ended == null;
					leagueTableButton.interactable = exists;

					if(exists && ended == null) 
					{
						// the season exists and has not ended yet so put the start season button at the end child so its at the right side of panel
						startSeasonButton.transform.SetAsLastSibling();
					} 
					else 
					{ 
						startSeasonButton.transform.SetAsFirstSibling();
					}
				}, 
				(errResponse) => 
				{
					GetComponent<TweenScaleDialog>().HideDialog();
					LeagueManager.ShowInternetConnectionRequiredDialog();
				});
		}

		void DoStartNewSeason()
		{
			// fade the gui and wait for the fade to finish
			Fader.FadeOut(1.0f, () =>
			{
				// Sends 1 when a season exists and 0 otherwise. The scene loads only after the
				// server responds.
				new LogEventRequest_ABANDON_SEASON().Set_VALUE(exists ? 1 : 0).Send((response) =>
				{
					// load the scene an let the league game manager work out the difficulty setting
					SceneManager.LoadScene("League Game");
				},
				(errResponse) =>
				{
					// On failure the fade is reversed so the menu is usable again.
					Fader.FadeIn(0.5f, null);
				});
			});
		}		
	}
}
