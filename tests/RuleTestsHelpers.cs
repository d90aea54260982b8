// What the rule tests share on top of the Harness: the running game's manager, and laying out the
// running board from a picture.
using Connect4;

namespace Connect4Tests
{
	public abstract class RuleHarness : Harness
	{
		protected RuleHarness() { }
		protected RuleHarness(string gps) : base(gps) { }

		protected static SinglePlayerGameManager Manager { get { return SinglePlayerGameManager.instance; } }

		// Lays the board out from rows, top row first, the last row being y = 0: X the player's
		// counter, O the computer's, anything else an empty cell. Rows not given are empty.
		protected static CounterBoard Lay(params string[] rows)
		{
			CounterBoard board = Manager.gameBoard;
			for (int x = 0; x < board.width; x++)
				for (int y = 0; y < board.height; y++)
				{
					int r = rows.Length - 1 - y;
					char c = r >= 0 && x < rows[r].Length ? rows[r][x] : '.';
					board.m_BoardSpaces[x, y].playerNumber = c == 'X' ? 0 : c == 'O' ? 1 : -1;
				}
			return board;
		}
	}
}
