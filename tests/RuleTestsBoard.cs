// The rules of the board and the single game: four in a row, the computer's choice of move, undo and
// the timed modes' clocks.
using System.Linq;
using GameSparks.Server;
using Connect4;
using Xunit;

namespace Connect4Tests
{
	public class RuleTestsBoard : RuleHarness
	{
		void OpenSingleGame()
		{
			Run("click SingleGameButton", "click StandardGame", "wait 2");
		}

		// rows top first, '/' between rows; line: the winning cells "x,y ..." in the order found
		[Theory]
		[InlineData("..OOO../..XXXX.", GameStatus.humanWin, "2,0 3,0 4,0 5,0")]
		[InlineData("......O/X.....O/X.....O/XX....O", GameStatus.computerWin, "6,0 6,1 6,2 6,3")]
		[InlineData("...X.../..XO.../.XOO.../XOOX...", GameStatus.humanWin, "0,0 1,1 2,2 3,3")]
		[InlineData("...O.../...XO../...XXO./..XXOXO", GameStatus.computerWin, "3,3 4,2 5,1 6,0")]
		[InlineData("OXOXOXX/XOXXOOX/XOXOXXO/OOXXOOX/OXOOXOO/XOOXOOX/OXOOXXX", GameStatus.draw, "")]
		[InlineData("OOO..../XXX....", GameStatus.noWinner, "")]
		public void CheckWinnerFindsFourInEachDirectionAndAFullBoardIsADraw(string picture, GameStatus expected, string line)
		{
			OpenSingleGame();
			CounterBoard board = Lay(picture.Split('/'));
			Assert.Equal(expected, board.CheckWinner());
			if (line != "")
				Assert.Equal(line, string.Join(" ", board.winningLine.Select(v => v.x + "," + v.y)));
		}

		// The strongest computer player (no errors, no change of attitude) on a laid-out board: it
		// takes its own four, blocks the player's, and will not play under the player's four.
		[Theory]
		[InlineData("XXX..../OOO....", 3, true)]
		[InlineData("OOO..../XXX...O", 3, true)]
		[InlineData("XXX..../OXO.O.X", 3, false)]
		public void ComputerWinsBlocksAndAvoidsGivingAFour(string picture, int column, bool plays)
		{
			OpenSingleGame();
			CounterBoard board = Lay(picture.Split('/'));
			AIBrain brain = Manager.GetComponentsInChildren<AIBrain>().First(b => b.name == "Magnus");
			var moves = brain.GetBestMoves(board);
			Assert.NotEmpty(moves);
			if (plays)
				Assert.All(moves, m => Assert.Equal(column, m.x));
			else
				Assert.DoesNotContain(moves, m => m.x == column);
		}

		[Fact]
		public void UndoPutsTheBoardBackAsBeforeThePlayersMove()
		{
			StartSingleGame();
			Until(() => HumansMove, 10, "the player's move");
			CounterBoard board = Manager.gameBoard;
			var before = board.m_BoardSpaces.Cast<Counter>().Select(c => c.playerNumber + ":" + c.isEnabled + ":" + c.rend.sprite).ToList();
			int computer = Counters(1);

			Run("tap 0");
			Until(() => HumansMove && Counters(1) == computer + 1, 10, "the computer's answer");
			Run("wait 0.2", "click GameHUD/UndoButton", "wait 0.5");

			Assert.Equal(before, board.m_BoardSpaces.Cast<Counter>().Select(c => c.playerNumber + ":" + c.isEnabled + ":" + c.rend.sprite).ToList());
			Assert.Equal(1, Manager.gameInfo.undoesUsed);
			Assert.Equal(2, GameSparksServer.Goods["UNDO_TOKEN"]);
			Assert.Equal("2", Text("GameHUD/UndoButton/TokensText"));
		}

		[Fact]
		public void TimedGameLosesWhenThePlayersTimeRunsOut()
		{
			StartSingleGame("TimedGame", 2);
			TimedGameMode mode = (TimedGameMode)Manager.gameMode;
			Assert.Equal(90f, mode.timeLimit);
			Until(() => HumansMove, 10, "the player's move");

			Run("wait 85");
			Assert.Equal(GameStatus.noWinner, Manager.winner);
			Until(() => Manager.winner == GameStatus.timeup || !Manager.enabled, 10, "the time to run out");
			Run("wait 1");
			Assert.Contains("Dialog TimeUpDialog", Screen());
			Assert.Equal(0, Counters(0));
		}

		[Fact]
		public void TimedTurnsPassesAMissedTurnToTheComputer()
		{
			StartSingleGame("TimedTurnsGame", 2);
			Assert.Equal(5f, ((TimedGameMode)Manager.gameMode).timeLimit);
			Until(() => HumansMove, 10, "the player's move");
			int computer = Counters(1);

			Until(() => !HumansMove, 6, "the turn to pass");
			Until(() => HumansMove, 10, "the computer's move");

			Assert.Equal(computer + 1, Counters(1));
			Assert.Equal(0, Counters(0));
			Assert.Equal(GameStatus.noWinner, Manager.winner);
		}
	}
}
