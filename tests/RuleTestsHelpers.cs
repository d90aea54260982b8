// What the rule tests share on top of the Harness: running frames until something holds, and laying
// out the running board from a picture.
using System;
using UnityEngine;
using Connect4;
using Xunit;

namespace Connect4Tests
{
	public abstract class RuleHarness : Harness
	{
		protected RuleHarness() { }
		protected RuleHarness(string gps) : base(gps) { }

		// runs game frames until the condition holds (fails after that much game time)
		protected static void Until(Func<bool> condition, float seconds, string what)
		{
			for (float t = 0; !condition(); t += Engine.FrameTime)
			{
				Assert.True(t < seconds, "waited " + seconds + " s for " + what);
				Engine.Frame();
			}
		}

		protected static SinglePlayerGameManager Manager { get { return SinglePlayerGameManager.instance; } }

		// Opens a single game of the mode ("StandardGame", "TimedGame", "TimedTurnsGame"), with the
		// time limit's dropdown index for the timed ones, and starts it.
		protected void StartSingleGame(string mode = "StandardGame", int timeLimit = -1)
		{
			Run("click SingleGameButton", "click " + mode, "wait 2");
			if (timeLimit >= 0)
				Run("pick TimeLimitDropdown " + timeLimit);
			Run("click StartGameButton");
			Until(() => Manager.enabled, 3, "the game to start");
		}

		protected static bool HumansMove { get { return Manager.enabled && Manager.waitingForMove && Manager.playerType == PlayerType.human; } }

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

		protected static int Count(CounterBoard board, int player)
		{
			int n = 0;
			foreach (Counter c in board.m_BoardSpaces)
				if (c.playerNumber == player) n++;
			return n;
		}
	}
}
