/*
 * League table dialog kept across scenes. The first instance becomes the static instance, keeps
 * its root across scene loads and starts hidden; later copies destroy themselves. Show moves it
 * under the caller's canvas, loads the season and, in the load callback, tweens in and writes the
 * sorted standings and a rounds-played line. Closing tweens out, moves it back under defaultCanvas
 * and calls the optional callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Connect4
{
	public class LeagueTableDialog : MonoBehaviour
	{
		public static LeagueTableDialog instance;

		[SerializeField] Canvas defaultCanvas;
		TextMeshProUGUI infoText;
		TextMeshProUGUI infoText2;

		System.Action hiddenCallback;


		void Awake()
		{
			// Returning right after DestroyImmediate keeps a duplicate from overwriting instance
			// or wiring its buttons.
			if(instance != null) 
			{ 
				DestroyImmediate(gameObject); 
				return; 
			}

			instance = this;

			DontDestroyOnLoad(transform.root.gameObject);
			transform.root.gameObject.SetActive(false);

			infoText = transform.FindAnyChild<TextMeshProUGUI>("InfoText");
			infoText2 = transform.FindAnyChild<TextMeshProUGUI>("InfoText2");

			transform.FindAnyChild<Button>("CloseButton").onClick.AddListener(() => 
				{
					GetComponent<TweenDialog>().HideDialog(() => 
					{
						transform.SetParent(defaultCanvas.transform, false);

						if(hiddenCallback != null) {hiddenCallback();}
					});
				});
		}

		public void Show(Canvas canvas, System.Action hiddenCallback = null)
		{
			this.hiddenCallback = hiddenCallback;

			// Passing false keeps the local position, rotation and scale, now relative to the new
			// canvas.
			transform.SetParent(canvas.transform, false);

			LeagueManager.LeagueSeason.Load((LeagueManager.LeagueSeason response) =>
			{
				LeagueManager.LeagueSeason season = response;

				GetComponent<TweenDialog>().ShowDialog();

				// write texts
				string infoTextString = string.Format("<size=80%>Start Date: {0} \n\n", season.dateStarted.ToShortDateString());
				infoTextString += string.Format("End Date: {0} \n\n", season.dateEnded.HasValue ? season.dateEnded.Value.ToShortDateString() : "In progress");
				infoTextString += "<size=100%>Player\t\t\tW\tD\tL\tPTS\n--------------------------------------------\n\n";

				// Sorting first lets IndexOf + 1 give each row's rank; for example, the third
				// entry shows #3.
				season.SortLeagueTableDescending();
				foreach (LeagueManager.LeagueSeason.LeagueTableInfo leagueTableInfo in season.leagueTableInfos) 
				{
					int pos = season.leagueTableInfos.IndexOf(leagueTableInfo) + 1;

					if(leagueTableInfo.playerName == "Player")
					{
						// The player's row shows YOU with the empty avatar. {1,-8} left-aligns the
						// name in eight characters so the tab-separated columns line up.
						infoTextString += string.Format("<color=\"green\">#{6}  <sprite=\"emptyAvatar\" index=0> {1,-8}\t{2}\t" + 
																		"{3}\t{4}\t{5}\n\n\n", leagueTableInfo.playerName, "YOU",
						                                leagueTableInfo.wins, leagueTableInfo.draws, leagueTableInfo.losses, 
						                                leagueTableInfo.points, pos);
					}
					else
					{
						infoTextString += string.Format("<color=\"white\">#{6}  <sprite=\"faces\" name=\"{0}\"> {1,-8}\t{2}\t" + 
																		"{3}\t{4}\t{5}\n\n\n", leagueTableInfo.playerName, leagueTableInfo.playerName.ToUpper(),
						                                leagueTableInfo.wins, leagueTableInfo.draws, leagueTableInfo.losses, 
						                                leagueTableInfo.points, pos);
					}
				}

				infoText.text = infoTextString;

				// create the list
				LeagueManager.instance.CreateSeasonFixtureList(season.league, season.gamesPerRound);

				// set the info text
				infoText2.text = string.Format("Rounds played {0} of {1}", season.currentRound, LeagueManager.instance.GetRoundsCount());
			});
		}
	}
}
