// The tests' way into the game: each test boots the host with its own empty data folder, captures
// what the game prints, drives it with the player's commands and finds what it shows.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Connect4;
using Connect4Host;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Connect4Tests
{
	public abstract class Harness : IDisposable
	{
		readonly TextWriter console = Console.Out;
		readonly StringWriter log = new StringWriter();
		protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "c4-test-" + Guid.NewGuid().ToString("N"));

		// Boots the game with a new empty data folder (and, if given, a GPS location "lat,lon").
		protected Harness() : this(null) { }

		protected Harness(string gps)
		{
			Directory.CreateDirectory(dataPath);
			Environment.SetEnvironmentVariable("CONNECT4_DATA_PATH", dataPath);
			Environment.SetEnvironmentVariable("GPS_LOCATION", gps);
			Console.SetOut(log);
			Game.Boot();
		}

		// Boots again on the same data folder, as the player starting the game a second time.
		protected void Reboot()
		{
			Game.Boot();
		}

		public void Dispose()
		{
			Console.SetOut(console);
			Environment.SetEnvironmentVariable("GPS_LOCATION", null);
			try { Directory.Delete(dataPath, true); } catch (IOException) { }
		}

		// what the game has printed so far
		protected string Log { get { return log.ToString(); } }

		protected void Run(params string[] commands)
		{
			foreach (string c in commands)
				Game.Command(c);
		}

		// the front-most active object by name or path A/B (see Game.Find), or null
		protected static GameObject Find(string path)
		{
			return Game.Find(path);
		}

		// the text an active object shows (TextMesh Pro or UI Text), or null if none is there
		protected static string Text(string path)
		{
			GameObject go = Game.Find(path, g => g.GetComponent<TMP_Text>() != null || g.GetComponent<Text>() != null);
			if (go == null)
				return null;
			TMP_Text tmp = go.GetComponent<TMP_Text>();
			return tmp != null ? tmp.text : go.GetComponent<Text>().text;
		}

		// what "show" prints now: the scene, screen texts, open dialogs and the board
		protected string Screen()
		{
			int start = log.GetStringBuilder().Length;
			Game.Show();
			return log.ToString().Substring(start);
		}

		// --- playing a game ---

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

		// runs game frames until the condition holds (fails after that much game time)
		protected static void Until(Func<bool> condition, float seconds, string what)
		{
			for (float t = 0; !condition(); t += Engine.FrameTime)
			{
				Assert.True(t < seconds, "waited " + seconds + " s for " + what);
				Engine.Frame();
			}
		}

		// Opens a single game of the mode ("StandardGame", "TimedGame", "TimedTurnsGame") from the
		// menu and starts it.
		protected void StartSingleGame(string mode = "StandardGame")
		{
			Run("click OkayButton", "click SingleGameButton", "click " + mode, "wait 2", "click StartGameButton");
			Until(() => SinglePlayerGameManager.instance.enabled, 3, "the game to start");
		}

		// whether the running game waits for the player's move
		protected static bool HumansMove
		{
			get
			{
				SinglePlayerGameManager manager = SinglePlayerGameManager.instance;
				return manager.enabled && manager.waitingForMove && manager.playerType == PlayerType.human;
			}
		}

		// Taps columns (the first given, else the next that has room) until the game is over and
		// its dialog shows; returns that dialog's name.
		protected string PlayToEnd(int first = 3)
		{
			SinglePlayerGameManager manager = SinglePlayerGameManager.instance;
			for (int turn = 0; turn < 100; turn++)
			{
				string open = GameOverDialog();
				if (open != null)
					return open;
				if (HumansMove)
				{
					int column = first;
					while (!manager.gameBoard.HumanCanDrop(column))
						column = (column + 1) % manager.gameBoard.width;
					Run("tap " + column);
				}
				Run("wait 2");
			}
			throw new Exception("the game did not end:\n" + Screen());
		}

		// how many counters that player (0 you, 1 the computer) has on the board
		protected static int Counters(int player)
		{
			CounterBoard board = SinglePlayerGameManager.instance.gameBoard;
			int n = 0;
			foreach (Counter c in board.m_BoardSpaces)
				if (c.playerNumber == player) n++;
			return n;
		}

		// Waits until it is the player's move.
		protected void WaitForYourMove()
		{
			SinglePlayerGameManager manager = SinglePlayerGameManager.instance;
			for (int i = 0; i < 50 && !HumansMove; i++)
				Run("wait 0.5");
			Assert.True(manager.waitingForMove && manager.playerType == PlayerType.human, "not your move:\n" + Screen());
		}
	}
}
