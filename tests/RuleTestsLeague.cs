// The league's rules: the fixture list, the points for a game by who started, the table built from a
// loaded season, the end of season's position, prize and bonus ticket, and the game number's wrap.
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Core;
using GameSparks.Server;
using Connect4;
using Xunit;
using Season = Connect4.LeagueManager.LeagueSeason;

namespace Connect4Tests
{
	/// <summary>
	/// The league rules are checked against the running LeagueGameManager and against seasons saved
	/// straight to the server with LogEventRequests.
	/// </summary>
	public class RuleTestsLeague : RuleHarness
	{
		/// <summary>
		/// The running manager is cast, so this throws unless a league game is running.
		/// </summary>
		static LeagueGameManager League { get { return (LeagueGameManager)SinglePlayerGameManager.instance; } }

		// starts a season (the bronze league, standard) and its first game
		void StartLeagueGame()
		{
			Run("click LeagueGameButton", "click StartSeason", "wait 3", "click StartButton", "wait 1", "click MessageBoxNew/OkayButton", "wait 3",
				"click ContinueButton", "wait 3", "click StartGameButton");
			// The game has started once the league manager is enabled; Until fails after 3
			// seconds.
			Until(() => League.enabled, 3, "the league game to start");
		}

		static void Send(LogEventRequest request)
		{
			// Each request fails the test on a server error, showing its JSON, and blocks until
			// answered so later steps see the saved state.
			bool done = false;
			request.Send(r => { Assert.False(r.HasErrors, r.JSONString); done = true; });
			Until(() => done, 3, "the server's answer");
		}

		static GSRequestData Game(params object[] pairs)
		{
			GSRequestData data = new GSRequestData();
			// Pairs run key, value; a string value is added as a string and any other is cast to
			// int, so values must be ints, and an odd count throws on the missing value.
			for (int i = 0; i < pairs.Length; i += 2)
				if (pairs[i + 1] is string) data.AddString((string)pairs[i], (string)pairs[i + 1]);
				else data.AddNumber((string)pairs[i], (int)pairs[i + 1]);
			return data;
		}

		// saves a season on the server as the game saves one, with the human's games of round 0 and
		// the computer-only games given (each "name", points, "name", points)
		static void SaveSeason(int league, GSRequestData[] humanGames, params object[] aiGames)
		{
			// The season is saved at round 2, game 2, with startingPlayerType 1; the human games
			// then go into round 0 as games 1, 2 and so on.
			Send(new LogEventRequest().SetEventKey("SAVE_CURRENT_SEASON").SetEventAttribute("DATA",
				Game("league", league, "round", 2, "difficulty", 0, "gameMode", "Standard", "gamesPerRound", 3, "currentGameNumber", 2, "startingPlayerType", 1)
				.AddDate("dateStarted", System.DateTime.Today)));
			for (int g = 0; g < humanGames.Length; g++)
				Send(new LogEventRequest().SetEventKey("SAVE_SEASON_GAME_RESULT").SetEventAttribute("ROUND", 0).SetEventAttribute("GAME", g + 1).SetEventAttribute("RESULT_DATA", humanGames[g]));
			GSRequestData fixture = new GSRequestData();
			// Every four values make one game, "Game 0" and then "Game 1" for eight, all within
			// round 0's Fixture 0.
			for (int i = 0; i < aiGames.Length; i += 4)
				fixture.AddObject("Game " + (i / 4), Game("player0", aiGames[i], "player0Points", aiGames[i + 1], "player1", aiGames[i + 2], "player1Points", aiGames[i + 3]));
			Send(new LogEventRequest().SetEventKey("SAVE_SEASON_ROUND_AI_RESULTS").SetEventAttribute("ROUND", 0).SetEventAttribute("RESULTS", new GSRequestData().AddObject("Fixture 0", fixture)));
		}

		static Season Load()
		{
			Season season = null;
			bool done = false;
			Season.Load(s => { season = s; done = true; });
			Until(() => done, 3, "the season");
			return season;
		}

		static string Row(Season season, string name)
		{
			var info = season.GetLeagueInfo(name);
			// A row reads "points wins/draws/losses", for example "8 1/1/1", or "none" when the
			// name is not in the table.
			return info == null ? "none" : info.points + " " + info.wins + "/" + info.draws + "/" + info.losses;
		}

		[Fact]
		public void FixturesPairEveryoneTwiceWithThePlayerOnceARound()
		{
			LeagueManager leagues = LeagueManager.instance;
			// League 0 with 3 games per fixture, as each fixture's results below show.
			leagues.CreateSeasonFixtureList(0, 3);
			int human = leagues.GetSeasonPlayers().Length;
			// The human's index equals the count of season players, 5, so the six seats are
			// numbered 0 to 5 with the human last.
			Assert.Equal(5, human);
			// Everyone meets everyone twice, so 5 opponents give 10 rounds.
			Assert.Equal(2 * human, leagues.GetRoundsCount());

			var pairs = new List<string>();
			for (int r = 0; r < leagues.GetRoundsCount(); r++)
			{
				var fixtures = leagues.GetFixtures(r);
				// Six seats make three fixtures a round, and every seat 0 to 5 plays exactly once.
				Assert.Equal((human + 1) / 2, fixtures.Count);
				Assert.Equal(Enumerable.Range(0, human + 1), fixtures.SelectMany(f => f.players).OrderBy(p => p));
				Assert.All(fixtures, f => Assert.Equal(3, f.gameResults.Length));
				var meeting = fixtures.Single(f => f.players.Contains(human));
				var opponent = leagues.GetThisRoundOpponentIndex(r);
				// The player's opponent is the fixture's other seat, and the player goes first
				// only when in seat 0.
				Assert.Equal(meeting.players[0] == human ? meeting.players[1] : meeting.players[0], opponent.opponentIndex);
				Assert.Equal(meeting.players[0] == human, opponent.playerGoesFirst);
				pairs.AddRange(fixtures.Select(f => f.players[0] + "-" + f.players[1]));
			}
			// every ordered pair once: each pair meets twice, each side starting once
			Assert.Equal(human * (human + 1), pairs.Distinct().Count());
			Assert.Equal(pairs.Count, pairs.Distinct().Count());
		}

		// In a computer-only game the first seat always starts: its win scores 5, the other seat's
		// 6, and a draw 2 for the starter and 3 for the other.
		[Fact]
		public void ComputerOnlyGamesScoreByWhoStarted()
		{
			StartLeagueGame();
			List<LeagueManager.Fixture> played = null;
			// Round 0's fixtures are played and handed back through the callback; Until waits up
			// to 30 seconds.
			LeagueManager.instance.PlayFixtures(0, f => played = f);
			Until(() => played != null, 30, "the round's computer games");

			var players = LeagueManager.instance.GetSeasonPlayers();
			foreach (var fixture in played)
			{
				if (fixture.players.Contains(players.Length))
				{
					// The human's fixture is not played by the computer, so all its results stay
					// null.
					Assert.All(fixture.gameResults, Assert.Null);
					continue;
				}
				foreach (var result in fixture.gameResults)
				{
					Assert.Equal(players[fixture.players[0]].name, result.player0);
					Assert.Equal(players[fixture.players[1]].name, result.player1);
					Assert.Contains(result.player0Points + "-" + result.player1Points, new[] { "5-0", "0-6", "2-3" });
				}
			}
		}

		// the player's league game: the points each side gets, by the result and who started
		[Theory]
		[InlineData(GameStatus.humanWin, PlayerType.computer, "GameWonDialog", "6 1/0/0", "0 0/0/1")]
		[InlineData(GameStatus.computerWin, PlayerType.computer, "GameLostDialog", "0 0/0/1", "5 1/0/0")]
		[InlineData(GameStatus.timeup, PlayerType.human, "TimeUpDialog", "0 0/0/1", "6 1/0/0")]
		[InlineData(GameStatus.draw, PlayerType.human, "GameDrawnDialog", "2 0/1/0", "3 0/1/0")]
		public void LeagueGamePointsGoByResultAndStarter(GameStatus result, PlayerType starter, string dialog, string player, string computer)
		{
			StartLeagueGame();
			// The opponent's name is taken before the result is set, for its table row.
			string opponent = League.opponent.name;
			Until(() => HumansMove, 10, "the player's move");
			// The starter is set only once the player's move has come, so it is the starter the
			// result is scored by.
			League.startingPlayerType = starter;
			// a win shows its line, so the board holds one
			if (result == GameStatus.humanWin || result == GameStatus.computerWin)
				Assert.Equal(result, Lay(result == GameStatus.humanWin ? "XXXX" : "OOOO").CheckWinner());
			// Setting the winner ends the game; for a human win with the computer starting, the
			// player gets 6 and the computer 0 and a loss, while a draw the human started gives 2
			// and 3.
			League.winner = result;
			Until(() => Find(dialog + "/ContinueButton") != null && Screen().Contains("Dialog " + dialog), 5, "the game over dialog");
			Run("click " + dialog + "/ContinueButton", "wait 2");

			Season season = League.GetSeason();
			Assert.Equal(player, Row(season, "Player"));
			Assert.Equal(computer, Row(season, opponent));
			// The first game of round 0 is saved under game_1 with the same points as the rows.
			GSData saved = GameSparksServer.Season.GetGSData("results").GetGSData("round_0").GetGSData("game_1");
			Assert.Equal(player.Split(' ')[0], saved.GetInt("playerScore").ToString());
			Assert.Equal(computer.Split(' ')[0], saved.GetInt("aiScore").ToString());
			// The game number moves from 1 to 2 once the game is over.
			Assert.Equal(2, season.currentGameNumber);
		}

		[Fact]
		public void TableIsBuiltFromTheLoadedSeason()
		{
			// Against Gina the player scores 5, 3 and 0, for 8 with a win, a draw and a loss;
			// Gina's 0, 2 and 6 also make 8.
			SaveSeason(1, new[] {
					Game("opponent", "Gina", "playerScore", 5, "aiScore", 0),
					Game("opponent", "Gina", "playerScore", 3, "aiScore", 2),
					Game("opponent", "Gina", "playerScore", 0, "aiScore", 6) },
				"Hank", 5, "Iris", 0, "Hank", 2, "Iris", 3, "Jules", 0, "Kit", 6, "Kit", 6, "Jules", 0);

			// The computer games give Hank 5 and 2 for 7, Iris 0 and 3 for 3, Kit 6 twice for 12
			// and Jules none.
			Season season = Load();
			Assert.Equal(1, season.league);
			Assert.Equal(2, season.currentRound);
			Assert.Equal(2, season.currentGameNumber);
			// The saved startingPlayerType 1 loads as the computer.
			Assert.Equal(PlayerType.computer, season.startingPlayerTypeLastGame);
			Assert.Equal("Standard", season.gameMode.GetDisplayName());
			Assert.Equal("8 1/1/1", Row(season, "Player"));
			Assert.Equal("8 1/1/1", Row(season, "Gina"));
			Assert.Equal("7 1/1/0", Row(season, "Hank"));
			Assert.Equal("3 0/1/1", Row(season, "Iris"));
			Assert.Equal("0 0/0/2", Row(season, "Jules"));
			Assert.Equal("12 2/0/0", Row(season, "Kit"));
			Assert.Equal(6, season.leagueTableInfos.Count);
		}

		// The end of season dialog: position, points, prize (a share of 1500 per league by position)
		// and the bonus ticket (the next league's for the top two, else this league's, none past 4th);
		// only the winner unlocks the next league.
		[Theory]
		[InlineData(0, 1, "1500", "index=1", "SILVER_LEAGUE_TICKET", 1)]
		[InlineData(2, 2, "3375", "index=2", "GOLD_LEAGUE_TICKET", 0)]
		[InlineData(1, 3, "1500", "index=1", "SILVER_LEAGUE_TICKET", 0)]
		[InlineData(0, 5, "375", "---", "BRONZE_LEAGUE_TICKET", 0)]
		public void EndOfSeasonGivesPrizeAndTicketByPosition(int league, int position, string prize, string ticket, string ticketCode, int highest)
		{
			string[][] names = { new[] { "Bert", "Cora", "Dex", "Elsa", "Finn" }, new[] { "Gina", "Hank", "Iris", "Jules", "Kit" }, new[] { "Lena", "Milo", "Nora", "Oscar", "Pia" } };
			var ai = new List<object>();
			for (int i = 0; i < 4; i += 2)
			{
				// Each step sets two computer players; one gets 20 when its number is below the
				// position, else 0 or 1. Position 3: Bert and Cora 20, Dex 0 and Elsa 1, so the
				// player's 10 comes third.
				ai.AddRange(new object[] { names[league][i], i + 1 < position ? 20 : 0, names[league][i + 1], i + 2 < position ? 20 : 1 });
			}
			// The player's one game, 10 against 1, gives the 10 total points checked below.
			SaveSeason(league, new[] { Game("opponent", names[league][4], "playerScore", 10, "aiScore", 1) }, ai.ToArray());
			Run("click LeagueGameButton", "wait 1", "click ContinueSeason", "wait 3");
			long gold = GameSparksServer.Gold;
			long tickets = GameSparksServer.Goods.GetValueOrDefault(ticketCode);

			// The dialog is shown directly with an empty callback, and the wait lets it pay out.
			EndOfSeasonDialog.instance.Show(League, () => { });
			Run("wait 6");

			Assert.Equal("#" + position, Text("FinalPositionText"));
			Assert.Equal("10", Text("TotalPointsText"));
			Assert.StartsWith(prize + " ", Text("PrizeMoneyText"));
			Assert.Contains(ticket, Text("BonusRewardText"));
			Assert.Equal(gold + long.Parse(prize), GameSparksServer.Gold);
			// GetValueOrDefault counts a missing ticket as 0, so a first ticket still shows as one
			// more.
			Assert.Equal(tickets + (ticket == "---" ? 0 : 1), GameSparksServer.Goods.GetValueOrDefault(ticketCode));
			Assert.Equal(highest, GameSparksServer.HighestLeague);
		}

		[Fact]
		public void GameNumberWrapsIntoTheNextRound()
		{
			StartLeagueGame();
			Season season = League.GetSeason();
			// Games 1 to 2 and 2 to 3 stay in the round and return false.
			Assert.False(season.IncrementGameNumberAndSave());
			Assert.False(season.IncrementGameNumberAndSave());
			Assert.Equal(3, season.currentGameNumber);
			Assert.Equal(0, season.currentRound);
			// Game 3 wraps to game 1 of round 1 and returns true.
			Assert.True(season.IncrementGameNumberAndSave());
			Assert.Equal(1, season.currentGameNumber);
			Assert.Equal(1, season.currentRound);
			Run("wait 1");
			// The wait lets the save finish, and the loaded season shows the wrap was saved.
			Season loaded = Load();
			Assert.Equal(1, loaded.currentGameNumber);
			Assert.Equal(1, loaded.currentRound);
		}
	}
}
