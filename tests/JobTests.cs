// One short test for each of the game's jobs (DESIGN.md, "The jobs"), driven through the host with
// the player's own commands: start, single games and their modes, undo and the opponents.
using System;
using UnityEngine;
using Connect4;
using GameSparks.Server;
using Xunit;

namespace Connect4Tests
{
	public class JobTests : Harness
	{
		static readonly string[] gameOverDialogs = { "GameWonDialog", "GameLostDialog", "GameDrawnDialog", "TimeUpDialog" };

		// whether show lists that dialog as open
		protected bool IsOpen(string dialog)
		{
			return Screen().Contains("Dialog " + dialog + ":");
		}

		// the game-over dialog that is open, or null
		protected string GameOverDialog()
		{
			string screen = Screen();
			return Array.Find(gameOverDialogs, d => screen.Contains("Dialog " + d + ":"));
		}

		// Opens a single game of that mode from the menu and starts it.
		protected void StartSingleGame(string modeButton)
		{
			Run("click OkayButton", "click SingleGameButton", "click " + modeButton, "wait 2", "click StartGameButton", "wait 2");
		}

		// Taps columns (the middle first, then the first that has room) until the game is over and
		// its dialog shows; returns that dialog's name.
		protected string PlayToEnd()
		{
			SinglePlayerGameManager manager = SinglePlayerGameManager.instance;
			for (int turn = 0; turn < 100; turn++)
			{
				string open = GameOverDialog();
				if (open != null)
					return open;
				if (manager.enabled && manager.waitingForMove && manager.playerType == PlayerType.human)
				{
					int column = 3;
					while (!manager.gameBoard.HumanCanDrop(column))
						column = (column + 1) % manager.gameBoard.width;
					Run("tap " + column);
				}
				Run("wait 2");
			}
			throw new Exception("the game did not end:\n" + Screen());
		}

		[Fact]
		public void Start_ConnectsToTheCountrysRegionAndShowsTheDailyReward()
		{
			Assert.Equal("Connected!", Text("GameSparksManagerStatusText"));
			Assert.Contains("Region detection complete - authorised", Text("DebugText"));
			Assert.Equal("Europe", PlayerPrefs.GetString("CachedGSManager"));
			Assert.Equal("Europe", GameSparksManager.instance.name);
			Assert.True(GS_Authenticated());
			Assert.Equal("Loyalty Reward!", Text("MessageBox/TitleText"));
			Assert.Contains("Dialog MessageBox:", Screen());
			Assert.Equal(1100, GameSparksServer.Gold);

			Reboot();
			// the cached region connects at once: no second region detection
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(Log, "Destroying region detection manager"));
			Assert.Equal("Connected!", Text("GameSparksManagerStatusText"));
			Assert.Equal("Europe", GameSparksManager.instance.name);
		}

		static bool GS_Authenticated()
		{
			return GameSparks.Core.GS.Authenticated;
		}

		[Fact]
		public void StandardGame_EndsWithItsDialogAndContinueAwardsGoldAndHistory()
		{
			StartSingleGame("StandardGame");
			Assert.Contains("Analytics: GameStarted {gameMode=StandardGameMode, opponentName=Dot", Log);
			long gold = GameSparksServer.Gold;

			string dialog = PlayToEnd();
			SinglePlayerGameManager manager = SinglePlayerGameManager.instance;
			int earned = manager.gameInfo.goldEarned;
			Assert.Equal(dialog == "GameWonDialog" ? 200 : dialog == "GameDrawnDialog" ? 100 : 50, earned);
			Assert.Equal(earned.ToString(), Text(dialog + "/GoldEarnedText"));
			Assert.Equal(manager.gameInfo.humanMovesMade.ToString(), Text(dialog + "/MovesMadeText"));
			Assert.Equal("0", Text(dialog + "/UndoesUsedText"));
			Assert.Matches(@"^\d\d:\d\d$", Text(dialog + "/TimeTakenText"));

			Run("click " + dialog + "/ContinueButton", "wait 3");
			Assert.Equal(gold + earned, GameSparksServer.Gold);
			Assert.Contains("showing", Log);
			string counter = dialog == "GameWonDialog" ? "wins" : dialog == "GameDrawnDialog" ? "draws" : "losses";
			var history = Assert.Single(GameSparksServer.OpponentHistory.BaseData);
			Assert.StartsWith("Dot_", history.Key);
			Assert.Equal(1L, Convert.ToInt64(((System.Collections.Generic.IDictionary<string, object>)history.Value)[counter]));
			Assert.Equal("1", Text(char.ToUpper(counter[0]) + counter.Substring(1) + "Text"));
			Assert.True(IsOpen("StartGameDialog"));
		}
	}
}
