// The rules of the board: four in a row and the computer's choice of move.
using System.Linq;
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
		// takes its own four, blocks the player's, and will not play under the player's four, even
		// where that would also give the player a lesser pattern and every other move is quiet.
		[Theory]
		[InlineData("XXX..../OOO....", 3, true)]
		[InlineData("OOO..../XXX...O", 3, true)]
		[InlineData("XXX..../OXO.O.X", 3, false)]
		[InlineData("XXX..../OOX..../XXX..../XXO..../OOX..../XOO..../XOX....", 3, false)]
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

		// a pattern's mirror image is new: the pattern itself stays as it was
		[Fact]
		public void ReversedPatternLeavesTheSourcePattern()
		{
			CounterPattern pattern = CounterPattern.pattern1;
			CounterPattern mirror = pattern.Reversed;
			Assert.Equal(new[] { 0, 0, 0, 1, 2 }, pattern.matchPlayerSpaces.Select(s => s.x));
			Assert.Equal(3, pattern.mustBeEmptySpaces[0].x);
			Assert.Equal(new[] { 0, 0, 0, -1, -2 }, mirror.matchPlayerSpaces.Select(s => s.x));
			Assert.Equal(-3, mirror.mustBeEmptySpaces[0].x);
		}
	}
}
