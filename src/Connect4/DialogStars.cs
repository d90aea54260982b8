/*
 * Animates star bursts on a dialog by revealing them one at a time from index 0, with a pause
 * after each. The count form is used by game-over dialogs. The season form takes its star count
 * from the player's final position, then fills in position, points, prize and ticket text, each
 * with a punch-scale tween. It also sends requests to grant the prize and, for top-four finishes,
 * a ticket, and finally shows the league table button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using TMPro;

namespace Connect4
{
	public class DialogStars : MonoBehaviour
	{
		[SerializeField] StarBurst[] starBursts;

		public void ResetStars()
		{
			for (int i = 0; i < starBursts.Length; i++)
			{
				starBursts[i].Hide();
			}
		}

		/// <summary>
		/// Hides every burst first, so a repeated call starts from none.
		/// </summary>
		public void DoStars(int count, float speed = 0.5f)
		{
			ResetStars();
			StartCoroutine(_doStars(count, speed));
		}

		IEnumerator _doStars(int count, float speed)
		{
			// Shows indices 0 to count inclusive, so count + 1 bursts appear: a count of 2 shows
			// three.
			for (int i = 0; i <= count; i++)
			{
				starBursts[i].Show();
				yield return Yield.GetWaitForSeconds(speed);
			}
		}

		public void DoStars(LeagueManager.LeagueSeason season, TextMeshProUGUI finalPositionText, 
			TextMeshProUGUI totalPointsText,  TextMeshProUGUI prizeMoneyText, TextMeshProUGUI bonusRewardText, Button leagueTableButton)
		{
			StartCoroutine(_doStars(season, finalPositionText, totalPointsText, prizeMoneyText, bonusRewardText, leagueTableButton));
		}

		IEnumerator _doStars(LeagueManager.LeagueSeason season, TextMeshProUGUI finalPositionText, TextMeshProUGUI totalPointsText, TextMeshProUGUI prizeMoneyText, TextMeshProUGUI bonusRewardText, Button leagueTableButton)
		{
			// The number of bursts is 4 minus the position: 1st shows three, 3rd shows one, and
			// 4th or lower shows none.
			for (int i = 0; i <= (3-season.GetPosition("Player")); i++)
			{
				starBursts[i].Show();
				yield return Yield.GetWaitForSeconds(0.5f);
			}

			finalPositionText.SetText("#{0}", season.GetPosition("Player"));
			Go.addTween(new GoTween(finalPositionText.transform.parent, 1.0f, new GoTweenConfig().scale(2f, false).setEaseType(GoEaseType.Punch)));
			yield return Yield.GetWaitForSeconds(0.5f);

			totalPointsText.SetText("{0}", season.GetScore("Player"));
			Go.addTween(new GoTween(totalPointsText.transform.parent, 1.0f, new GoTweenConfig().scale(2f, false).setEaseType(GoEaseType.Punch)));
			yield return Yield.GetWaitForSeconds(0.5f);

			prizeMoneyText.SetText("{0} <sprite=\"coin icon2\" index=0>", season.GetPrizeMoney());
			Go.addTween(new GoTween(prizeMoneyText.transform.parent, 1.0f, new GoTweenConfig().scale(2f, false).setEaseType(GoEaseType.Punch)));

			// Grants the same amount the prize text shows, sent with SetDurable(true) and no
			// response handler.
			new LogEventRequest_GRANT_CURRENCY_1().Set_AMOUNT(season.GetPrizeMoney()).SetDurable(true).Send(null);

			yield return Yield.GetWaitForSeconds(0.5f);

			bonusRewardText.SetText(GetBonusSeasonTicketNumberText(season));
			Go.addTween(new GoTween(bonusRewardText.transform.parent, 1.0f, new GoTweenConfig().scale(2f, false).setEaseType(GoEaseType.Punch)));

			// the ticket is granted where the text shows one (no lower than 4th)
			if (season.GetPosition("Player") < 5)
				new LogEventRequest_ADD_VIRTUAL_GOOD().Set_QTY(1L).Set_SHORT_CODE(Store.GetLeagueTicketCode(GetBonusSeasonTicketNumber(season))).SetDurable(true).Send(null);

			yield return Yield.GetWaitForSeconds(0.5f);

			leagueTableButton.gameObject.SetActive(true);
			Go.addTween(new GoTween(leagueTableButton.transform, 1.0f, new GoTweenConfig().scale(2f, false).setEaseType(GoEaseType.Punch)));
		}

		/// <summary>
		/// Ticket level: 1st or 2nd gets league + 1 capped at 2, and other positions keep their
		/// league. For example, league 1 in 2nd place gives 2, and league 2 in 1st place also gives
		/// 2.
		/// </summary>
		private int GetBonusSeasonTicketNumber(LeagueManager.LeagueSeason season)
		{
			// user finished no lower than 2nd
			if(season.GetPosition("Player") <= 2) 
			{
				// make sure that they dont get a league+1 ticket bonus if they are playing the highest league and they finished 2nd
				return Mathf.Min(2, season.league + 1);
			}

			return season.league;
		}

		/// <summary>
		/// Gives the ticket sprite tag for that level, or "---" when the player finished 5th or
		/// lower.
		/// </summary>
		private string GetBonusSeasonTicketNumberText(LeagueManager.LeagueSeason season)
		{
			// user finished no lower than 4th
			if (season.GetPosition("Player") < 5) 
			{
				return string.Format("<sprite=\"Tickets\" index={0}>", GetBonusSeasonTicketNumber(season));
			}

			return "---";
		}
	}
}
