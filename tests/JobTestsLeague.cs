// The league's job tests: a season's start, its first round and abandoning it; a season's end.
using System;
using System.Text.RegularExpressions;
using Connect4;
using GameSparks.Api.Requests;
using GameSparks.Server;
using Xunit;

namespace Connect4Tests
{
	/// <summary>
	/// The league tests start from the main menu and read the season, the goods and the gold
	/// straight from GameSparksServer.
	/// </summary>
	public class LeagueJobTests : Harness
	{
		/// <summary>
		/// Tickets of all three leagues are summed, a league with no entry counting 0, so the
		/// season end's bonus ticket is caught whichever league it is for.
		/// </summary>
		long Tickets()
		{
			long n = 0;
			foreach (string league in new[] { "BRONZE", "SILVER", "GOLD" })
				n += GameSparksServer.Goods.TryGetValue(league + "_LEAGUE_TICKET", out long q) ? q : 0;
			return n;
		}

		// From the menu, starts a Standard season of the Bronze league with its entry ticket.
		void StartSeason()
		{
			// Only Bronze can be chosen at first; the others show as locked.
			Run("click OkayButton", "click LeagueGameButton", "wait 1", "click StartSeason", "wait 4");
			Assert.Contains("(x) Bronze Toggle  ( ) Silver Toggle (locked)  ( ) Gold Toggle (locked)", Screen());
			Run("click StartButton", "wait 2");
			Assert.Contains("entry tickets", Text("MessageBoxNew/MessageText"));
			Run("click MessageBoxNew/OkayButton", "wait 4");
		}

		// Plays the round's games from its intermission dialog, continuing after each; returns the
		// gold the game-over dialogs showed.
		int PlayRound()
		{
			int gold = 0;
			// A round is three games, the same number the intermission text shows as "of 3".
			for (int game = 1; game <= 3; game++)
			{
				// Games 2 and 3 start from the intermission dialog that opens after the previous
				// game's Continue.
				if (game > 1)
					Run("wait 3");
				Assert.Contains("Game " + game + " of 3", Text("LeagueGameIntermissionDialog/InfoText"));
				Run("click StartGameButton", "wait 2");
				string dialog = PlayToEnd();
				// The gold shown is summed so the season-end test can compare it with the server's
				// gold.
				gold += int.Parse(Text(dialog + "/GoldEarnedText"));
				Run("click " + dialog + "/ContinueButton");
			}
			return gold;
		}

		[Fact]
		public void League_StartASeasonPlayARoundThenAbandonIt()
		{
			Run("click OkayButton", "click LeagueGameButton", "wait 1");
			// With no season saved, Continue Season and League Table are both off.
			Assert.Contains("[ContinueSeason (off)]  [LeagueTable (off)]", Screen());
			Run("click StartSeason", "wait 4", "click \"Timed Game Toggle\"");
			// The timed mode shows the difficulty toggles with Easy chosen.
			Assert.Contains("(x) Easy Toggle  ( ) Medium Toggle  ( ) Hard Toggle", Screen());
			Run("click \"Hard Toggle\"", "click \"Standard Toggle\"");
			// After Hard and then Standard, Easy is shown chosen and locked, so the Hard choice is
			// not kept.
			Assert.Contains("(x) Easy Toggle (locked)", Screen());
			Run("click StartButton", "wait 2", "click MessageBoxNew/OkayButton", "wait 4");
			// The spent entry ticket removes the Bronze key altogether rather than leaving a zero.
			Assert.False(GameSparksServer.Goods.ContainsKey("BRONZE_LEAGUE_TICKET"));
			Assert.Equal("Standard", GameSparksServer.Season.GetString("gameMode"));

			Assert.Equal("Round 1", Text("StartLeagueGameDialog/Title"));
			Assert.Equal("Round: 1 of 10 - Game: 1 of 3", Text("RoundText"));
			Assert.Equal(GameSparksServer.Goods["UNDO_TOKEN"].ToString(), Text("TokensText"));
			// The first opponent's name is kept to check that round 2 brings a different one.
			string opponent = Text("LeagueOpponentNameText");
			Run("click ContinueButton", "wait 3");
			PlayRound();

			// the round's end: the computer-only fixtures behind a progress dialog, then the table
			bool progress = false;
			// The table is polled for up to 40 waits of 0.25 seconds, 10 seconds in all; the |=
			// keeps the flag true once the progress dialog has been seen open.
			for (int i = 0; i < 40 && !IsOpen("LeagueTableDialog"); i++)
			{
				progress |= IsOpen("CalculateAIResultsProgressDialog");
				Run("wait 0.25");
			}
			Assert.True(progress, "no progress dialog");
			Assert.Equal("Rounds played 1 of 10", Text("LeagueTableDialog/InfoText2"));
			// Six ranked rows, #1 to #6: the player and five computer players.
			Assert.Equal(6, Regex.Matches(Text("LeagueTableDialog/InfoText"), "#[1-6] ").Count);
			// The server numbers rounds from 0, so the first round's results sit under round_0,
			// with the third human game as game_3 and the computer games under aiResults.
			var round = GameSparksServer.Season.GetGSData("results").GetGSData("round_0");
			Assert.NotNull(round.GetGSData("game_3"));
			Assert.NotNull(round.GetGSData("aiResults").GetGSData("Fixture 0"));

			Run("click LeagueTableDialog/CloseButton", "wait 3");
			Assert.Equal("Round 2", Text("StartLeagueGameDialog/Title"));
			Assert.NotEqual(opponent, Text("LeagueOpponentNameText"));
			// The server's round is 1 while the title reads "Round 2", because one is counted from
			// 0 and the other from 1.
			Assert.Equal(1L, GameSparksServer.Season.GetLong("round"));

			// back to the menu: the season continues or, confirmed, is abandoned for a new one
			Run("click StartLeagueGameDialog/CancelButton", "wait 3", "click LeagueGameButton", "wait 1");
			// With a season saved, Continue Season and League Table are on.
			Assert.Contains("[ContinueSeason]  [LeagueTable]  [CloseButton]  [StartSeason]", Screen());
			Run("click StartSeason", "wait 1");
			// Starting a season while one exists asks for confirmation first; OK deletes the
			// server's season.
			Assert.Contains("really", Text("MessageBoxNew/MessageText"));
			Run("click MessageBoxNew/OkayButton", "wait 4");
			Assert.Null(GameSparksServer.Season);
			Assert.True(IsOpen("StartNewSeasonDialog"));
		}

		[Fact]
		public void League_TheLastRoundEndsTheSeasonWithItsPrizeAndBonusTicket()
		{
			StartSeason();
			Run("click StartLeagueGameDialog/CancelButton", "wait 3");
			// the season is in its last round
			new LogEventRequest_UPDATE_SEASON_ROUND().Set_VALUE(9).Send(r => { });
			Run("wait 1", "click LeagueGameButton", "wait 1", "click ContinueSeason", "wait 4");
			Assert.Equal("Round 10", Text("StartLeagueGameDialog/Title"));
			// Gold and tickets are taken before the last round, so the prize and the bonus ticket
			// are measured on their own.
			long gold = GameSparksServer.Gold, tickets = Tickets();
			Run("click ContinueButton", "wait 3");
			gold += PlayRound();
			for (int i = 0; i < 40 && !IsOpen("LeagueTableDialog"); i++)
				Run("wait 0.25");
			Run("click LeagueTableDialog/CloseButton", "wait 8");

			Assert.True(IsOpen("EndOfSeasonDialog"));
			Assert.NotNull(GameSparksServer.Season.GetDate("dateEnded"));
			int position = int.Parse(Text("FinalPositionText").TrimStart('#'));
			Assert.InRange(position, 1, 6);
			Assert.Matches(@"^\d+$", Text("TotalPointsText"));
			// The prize is the first word of PrizeMoneyText.
			long prize = long.Parse(Text("PrizeMoneyText").Split(' ')[0]);
			Assert.Equal(gold + prize, GameSparksServer.Gold);
			// A bonus ticket is given only for positions 1 to 4.
			Assert.Equal(tickets + (position < 5 ? 1 : 0), Tickets());
			// Only a first place raises HighestLeague, from 0 to 1.
			Assert.Equal(position == 1 ? 1 : 0, GameSparksServer.HighestLeague);

			Run("click EndOfSeasonDialog/CloseButton", "wait 3", "click LeagueGameButton", "wait 1");
			Assert.Contains("[StartSeason]  [ContinueSeason (off)]  [LeagueTable]", Screen());
			Run("click LeagueTable", "wait 2");
			Assert.Contains("End Date: " + DateTime.Today.ToShortDateString(), Text("LeagueTableDialog/InfoText"));
		}
	}
}
