// One short test for each of the game's jobs (DESIGN.md, "The jobs"), driven through the host with
// the player's own commands: start, single games and their modes, undo and the opponents.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Connect4;
using GameSparks.Server;
using Xunit;

namespace Connect4Tests
{
	/// <summary>
	/// Each test drives the game only through Harness commands such as click, wait, pick and tap,
	/// then checks the screen text, the log and what GameSparksServer holds for the player.
	/// </summary>
	public class JobTests : Harness
	{
		[Fact]
		public void Start_ConnectsToTheCountrysRegionAndShowsTheDailyReward()
		{
			// Nothing has been run yet, so these checks see the state the game reached by itself
			// on starting: connected, region detected and the loyalty reward dialog open.
			Assert.Equal("Connected!", Text("GameSparksManagerStatusText"));
			Assert.Contains("Region detection complete - authorised", Text("DebugText"));
			// The detected region is cached in PlayerPrefs under CachedGSManager with the same
			// name as the active manager, and the second start below reads it back.
			Assert.Equal("Europe", PlayerPrefs.GetString("CachedGSManager"));
			Assert.Equal("Europe", GameSparksManager.instance.name);
			Assert.True(GameSparks.Core.GS.Authenticated);
			Assert.Equal("Loyalty Reward!", Text("MessageBox/TitleText"));
			Assert.Contains("Dialog MessageBox:", Screen());
			// the daily reward's 100 gold is added to the 1000 the player had
			Assert.Equal(1100, GameSparksServer.Gold);

			// Reboot starts the game again; the checks after it rely on PlayerPrefs and the
			// server's player record both surviving it.
			Reboot();
			// the cached region connects at once: no second region detection
			Assert.Single(Regex.Matches(Log, "Destroying region detection manager"));
			Assert.Equal("Connected!", Text("GameSparksManagerStatusText"));
			Assert.Equal("Europe", GameSparksManager.instance.name);
			// the server kept the player: no second reward the same day
			Assert.Equal(1100, GameSparksServer.Gold);
			Assert.DoesNotContain("Dialog MessageBox:", Screen());
		}

		[Fact]
		public void StandardGame_EndsWithItsDialogAndContinueAwardsGoldAndHistory()
		{
			StartSingleGame("StandardGame");
			Assert.Contains("Analytics: GameStarted {gameMode=StandardGameMode, opponentName=Dot", Log);
			// Gold is read after the start's reward, so the difference checked after Continue is
			// this game's gold alone.
			long gold = GameSparksServer.Gold;

			// PlayToEnd returns the name of the game-over dialog that appeared; the result is not
			// controlled, so the checks below branch on it.
			string dialog = PlayToEnd();
			SinglePlayerGameManager manager = SinglePlayerGameManager.instance;
			int earned = manager.gameInfo.goldEarned;
			// The gold earned depends on the result: a win gives 200, a draw 100 and anything else
			// 50, so GameLostDialog expects 50.
			Assert.Equal(dialog == "GameWonDialog" ? 200 : dialog == "GameDrawnDialog" ? 100 : 50, earned);
			Assert.Equal(earned.ToString(), Text(dialog + "/GoldEarnedText"));
			Assert.Equal(manager.gameInfo.humanMovesMade.ToString(), Text(dialog + "/MovesMadeText"));
			Assert.Equal("0", Text(dialog + "/UndoesUsedText"));
			// The time is shown as two-digit minutes and seconds, for example "01:07".
			Assert.Matches(@"^\d\d:\d\d$", Text(dialog + "/TimeTakenText"));

			// The earned gold reaches the server only once Continue is clicked, and an advert from
			// either ad network is shown then.
			Run("click " + dialog + "/ContinueButton", "wait 3");
			Assert.Equal(gold + earned, GameSparksServer.Gold);
			Assert.Matches(@"\[(AdMob|Unity Ads)\] showing", Log);
			// The dialog picks the history counter; capitalising its first letter gives the
			// label's name, so "wins" becomes "WinsText".
			string counter = dialog == "GameWonDialog" ? "wins" : dialog == "GameDrawnDialog" ? "draws" : "losses";
			// Single requires this to be the only opponent record, so the history starts empty and
			// the key begins with the opponent's name and an underscore.
			var history = Assert.Single(GameSparksServer.OpponentHistory.BaseData);
			Assert.StartsWith("Dot_", history.Key);
			// Convert.ToInt64 accepts whichever numeric type the stored dictionary holds for the
			// counter.
			Assert.Equal(1L, Convert.ToInt64(((IDictionary<string, object>)history.Value)[counter]));
			Assert.Equal("1", Text(char.ToUpper(counter[0]) + counter.Substring(1) + "Text"));
			Assert.True(IsOpen("StartGameDialog"));
		}

		[Fact]
		public void TimedGame_TheDropdownSetsTheLimitAndTimeUpLoses()
		{
			// Option 2 of the dropdown gives this mode a 90-second limit, as TimerText shows
			// before the game starts.
			Run("click OkayButton", "click SingleGameButton", "click TimedGame", "wait 2", "pick TimeLimitDropdown 2");
			Assert.Equal("90", Text("TimerText"));
			Run("click StartGameButton", "wait 2");
			WaitForYourMove();
			Run("wait 30");
			// 90 less the 30 seconds waited is 60; the range leaves a little slack for the time
			// spent waiting for the move and the steps of the wait.
			Assert.InRange(int.Parse(Text("TimerText")), 58, 61);
			// 62 more seconds runs past the roughly 60 left, so the clock reaches zero.
			Run("wait 62");
			Assert.Equal("TimeUpDialog", GameOverDialog());
			Assert.Equal(GameStatus.timeup, SinglePlayerGameManager.instance.winner);
			Assert.Equal("50", Text("TimeUpDialog/GoldEarnedText"));
			// The time-up dialog has no undo button, so Find gives null.
			Assert.Null(Find("TimeUpDialog/UndoButton"));
		}

		[Fact]
		public void TimedTurns_ATurnTimingOutPassesTheMoveToTheComputer()
		{
			// In this mode option 2 of the same dropdown gives 5 seconds for each turn.
			Run("click OkayButton", "click SingleGameButton", "click TimedTurnsGame", "wait 2", "pick TimeLimitDropdown 2");
			Assert.Equal("5", Text("TimerText"));
			Run("click StartGameButton", "wait 2");
			WaitForYourMove();
			// The computer's counters are counted before the player's turn is left to run out.
			int computer = Counters(1);
			Run("wait 5");
			WaitForYourMove();
			// The computer gained one counter while the player still has none, so the timed-out
			// turn passed to the computer without a counter being placed for the player, and the
			// game went on.
			Assert.Equal(computer + 1, Counters(1));
			Assert.Equal(0, Counters(0));
			Assert.Null(GameOverDialog());
		}

		[Fact]
		public void Undo_InGameAndAfterALossSpendsATokenOnTheServer()
		{
			Run("click OkayButton", "click SingleGameButton", "click StandardGame", "wait 2");
			// Each Next opens the opponent's skill window, which OkButton closes; six steps on
			// from Dot reach Magnus.
			for (int i = 0; i < 6; i++)
				Run("click NextOpponentButton", "click OkButton");
			Assert.Equal("Magnus", Text("OpponentNameText"));
			Run("click StartGameButton", "wait 2");
			WaitForYourMove();
			// every space: its player, whether it is enabled and its sprite
			CounterBoard board = SinglePlayerGameManager.instance.gameBoard;
			// Tuples compare field by field, so the lists match only if every space has the same
			// player, enabled state and sprite as before.
			Func<List<(int, bool, Sprite)>> spaces = () => board.m_BoardSpaces.Cast<Counter>().Select(c => (c.playerNumber, c.isEnabled, c.rend.sprite)).ToList();
			var before = spaces();
			// Tap 0 drops the player's counter in column 0, and the wait lets the computer answer.
			Run("tap 0", "wait 3");
			WaitForYourMove();
			Assert.Equal(1, Counters(0));
			Run("click UndoButton", "wait 1");
			// The board matches the snapshot taken before the tap, so the undo removed both the
			// player's counter and the computer's reply.
			Assert.Equal(before, spaces());
			// The player held 3 tokens, as the store test's purchase taking them to 4 shows; this
			// undo spent one on the server, leaving 2.
			Assert.Equal(2L, GameSparksServer.Goods["UNDO_TOKEN"]);
			Assert.Equal("2", Text("TokensText"));

			// the strongest opponent beats a player who plays the leftmost column with room
			Assert.Equal("GameLostDialog", PlayToEnd(0));
			// The player's counter count at the loss is kept to measure what the later undo takes
			// back.
			int you = Counters(0);
			// an undo the server refuses (it holds no token) leaves the game over, its dialog shown again
			GameSparksServer.Goods["UNDO_TOKEN"] = 0;
			Run("click GameLostDialog/UndoButton", "wait 2");
			Assert.Equal("GameLostDialog", GameOverDialog());
			Assert.Equal(you, Counters(0));
			GameSparksServer.Goods["UNDO_TOKEN"] = 2;
			// With tokens restored to 2, the undo goes through: one token spent, leaving 1, one
			// counter of the player's removed, and the result reset to noWinner.
			Run("click GameLostDialog/UndoButton", "wait 2");
			Assert.Null(GameOverDialog());
			Assert.Equal(1L, GameSparksServer.Goods["UNDO_TOKEN"]);
			Assert.Equal(you - 1, Counters(0));
			Assert.Equal(GameStatus.noWinner, SinglePlayerGameManager.instance.winner);
			WaitForYourMove();

			// the last token spent in game: the lost dialog's undo can't be clicked, Continue goes on
			Run("click UndoButton", "wait 1");
			// The in-game undo spent the last token, taking the count from 1 to 0.
			Assert.Equal("0", Text("TokensText"));
			Assert.Equal("GameLostDialog", PlayToEnd(0));
			// With no tokens left, the click leaves the lost dialog open and the game over.
			Run("click GameLostDialog/UndoButton", "wait 2");
			Assert.Equal("GameLostDialog", GameOverDialog());
			Run("click GameLostDialog/ContinueButton", "wait 3");
			Assert.True(IsOpen("StartGameDialog"));
		}

		[Fact]
		public void Opponents_PreviousAndNextShowTheirDetailsAndSkills()
		{
			Run("click OkayButton", "click SingleGameButton", "click StandardGame", "wait 2");
			Assert.Equal("Dot", Text("OpponentNameText"));
			// Next from Dot shows Pip, ranked 2, and opens the skill window whose texts Screen
			// lists on one line.
			Run("click NextOpponentButton");
			Assert.Equal("Pip", Text("OpponentNameText"));
			Assert.Equal("2", Text("OpponentRankText"));
			Assert.Contains("Dialog OpponentSkillDetailsWindow: PlayStyleText: \"neutral\"  ConcentrationText: \"Below Average\"  TacticsText: \"Very Eratic\"  SpeedText: \"Fast\"", Screen());
			Run("click OkButton");
			Assert.False(IsOpen("OpponentSkillDetailsWindow"));
			// Previous from Pip gives Dot; a second Previous, with Dot already shown, still leaves
			// Dot.
			Run("click PreviousOpponentButton", "click OkButton", "click PreviousOpponentButton", "click OkButton");
			Assert.Equal("Dot", Text("OpponentNameText"));
			Run("click OpponentSkillsButton");
			Assert.Equal("aggressive", Text("PlayStyleText"));
			Run("click OkButton", "click NextOpponentButton", "click OkButton", "click StartGameButton", "wait 2");
			// The analytics log shows the game started against Pip, and the opponent buttons are
			// turned off while a game is on.
			Assert.Contains("opponentName=Pip", Log);
			Assert.Contains("[NextOpponentButton (off)]", Screen());

			// after two games against Pip, Dot shows its own record and Pip's counts both games
			Run("click " + PlayToEnd() + "/ContinueButton", "wait 3", "click StartGameButton", "wait 2");
			Run("click " + PlayToEnd() + "/ContinueButton", "wait 3", "click PreviousOpponentButton", "click OkButton");
			// Dot was never played, so all its counters show 0 whatever the results against Pip.
			Assert.Equal(new[] { "0", "0", "0" }, new[] { Text("WinsText"), Text("DrawsText"), Text("LossesText") });
			Run("click NextOpponentButton", "click OkButton");
			Assert.Equal(2, int.Parse(Text("WinsText")) + int.Parse(Text("DrawsText")) + int.Parse(Text("LossesText")));
		}
	}
}
