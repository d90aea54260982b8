// The "Single Player Game" and "League Game" scenes as their scene files held them: the game HUD
// with its dialogs, the board, the game manager with its computer opponents, and the league.
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Connect4;
using static Connect4Host.Build;

namespace Connect4Host
{
	static class GameScenes
	{
		// seconds per difficulty (the start dialogs' dropdown and the new season's difficulty)
		public static readonly int[] TimedGameSeconds = { 300, 180, 90 };
		public static readonly int[] TimedTurnSeconds = { 20, 10, 5 };
		static readonly string[] difficulties = { "Easy", "Medium", "Hard" };
		static readonly string[] leagueNames = { "Bronze", "Silver", "Gold" };

		// name, AI error chance, attitude, changes attitude (chance), thinking speed, rank
		struct Opponent
		{
			public string name;
			public int error;
			public AIBrain.Attitude attitude;
			public int attitudeChange;
			public AIOpponent.ThinkingSpeed speed;
			public int rank;

			public Opponent(string name, int error, AIBrain.Attitude attitude, int attitudeChange, AIOpponent.ThinkingSpeed speed, int rank)
			{
				this.name = name;
				this.error = error;
				this.attitude = attitude;
				this.attitudeChange = attitudeChange;
				this.speed = speed;
				this.rank = rank;
			}
		}

		// easiest first; without a connection the game starts with the seventh (opponentIndex 6)
		static readonly Opponent[] single = {
			new Opponent("Dot", 85, AIBrain.Attitude.aggressive, 95, AIOpponent.ThinkingSpeed.VeryFast, 1),
			new Opponent("Pip", 65, AIBrain.Attitude.neutral, 90, AIOpponent.ThinkingSpeed.Fast, 2),
			new Opponent("Hugo", 45, AIBrain.Attitude.defensive, 0, AIOpponent.ThinkingSpeed.VerySlow, 3),
			new Opponent("Ruby", 30, AIBrain.Attitude.aggressive, 50, AIOpponent.ThinkingSpeed.Medium, 4),
			new Opponent("Otto", 15, AIBrain.Attitude.neutral, 30, AIOpponent.ThinkingSpeed.Fast, 5),
			new Opponent("Vera", 5, AIBrain.Attitude.defensive, 10, AIOpponent.ThinkingSpeed.Medium, 6),
			new Opponent("Magnus", 0, AIBrain.Attitude.aggressive, 0, AIOpponent.ThinkingSpeed.Slow, 7)
		};

		// the leagues' players: Bronze, Silver, Gold
		static readonly Opponent[][] leagues = {
			new Opponent[] {
				new Opponent("Bert", 80, AIBrain.Attitude.neutral, 90, AIOpponent.ThinkingSpeed.Fast, 1),
				new Opponent("Cora", 75, AIBrain.Attitude.aggressive, 50, AIOpponent.ThinkingSpeed.Medium, 1),
				new Opponent("Dex", 70, AIBrain.Attitude.defensive, 0, AIOpponent.ThinkingSpeed.VeryFast, 2),
				new Opponent("Elsa", 65, AIBrain.Attitude.neutral, 20, AIOpponent.ThinkingSpeed.Fast, 2),
				new Opponent("Finn", 60, AIBrain.Attitude.aggressive, 60, AIOpponent.ThinkingSpeed.Medium, 2)
			},
			new Opponent[] {
				new Opponent("Gina", 50, AIBrain.Attitude.defensive, 40, AIOpponent.ThinkingSpeed.Fast, 3),
				new Opponent("Hank", 45, AIBrain.Attitude.neutral, 0, AIOpponent.ThinkingSpeed.Medium, 3),
				new Opponent("Iris", 40, AIBrain.Attitude.aggressive, 30, AIOpponent.ThinkingSpeed.Fast, 4),
				new Opponent("Jules", 35, AIBrain.Attitude.defensive, 70, AIOpponent.ThinkingSpeed.Slow, 4),
				new Opponent("Kit", 30, AIBrain.Attitude.neutral, 15, AIOpponent.ThinkingSpeed.VeryFast, 4)
			},
			new Opponent[] {
				new Opponent("Lena", 20, AIBrain.Attitude.aggressive, 0, AIOpponent.ThinkingSpeed.Medium, 5),
				new Opponent("Milo", 15, AIBrain.Attitude.defensive, 20, AIOpponent.ThinkingSpeed.Fast, 5),
				new Opponent("Nora", 10, AIBrain.Attitude.neutral, 50, AIOpponent.ThinkingSpeed.Slow, 6),
				new Opponent("Oscar", 5, AIBrain.Attitude.aggressive, 10, AIOpponent.ThinkingSpeed.Medium, 6),
				new Opponent("Pia", 0, AIBrain.Attitude.defensive, 0, AIOpponent.ThinkingSpeed.Fast, 7)
			}
		};

		public static void BuildSingle()
		{
			Transform hud = GameScreen();
			Transform manager = Obj("GameManager", null, typeof(SinglePlayerGameManager)).transform;
			foreach (Opponent o in single)
				AI(o, manager);
			MessageBoxNew(hud);
		}

		public static void BuildLeague()
		{
			Transform hud = GameScreen();

			GameObject intermission = Dialog("LeagueGameIntermissionDialog", hud, true, typeof(LeagueGameIntermissionDialog));
			Set(intermission.GetComponent<StartGameDialog>(), "tweenDialog", intermission.GetComponent<TweenDialog>());
			Tmp("InfoText", intermission.transform);
			Btn("GoToMenuButton", intermission.transform);
			Btn("StartGameButton", intermission.transform);

			NewSeasonDialog(hud);
			LeagueGameDialog(hud);
			EndOfSeason(hud);

			GameObject progress = Dialog("CalculateAIResultsProgressDialog", hud, true, typeof(CalculateAIResultsProgressDialog));
			Img("Panel", progress.transform);
			Img("Bar", progress.transform).fillAmount = 0f;

			GameObject manager = Obj("GameManager", null, typeof(LeagueGameManager));
			Set(manager.GetComponent<LeagueGameManager>(), "startGameDialog", intermission.GetComponent<LeagueGameIntermissionDialog>());
			Set(manager.GetComponent<LeagueGameManager>(), "opponents", new AIOpponent[0]);
			LeagueManager();
			MessageBoxNew(hud);
		}

		// The game screen both game scenes share: the HUD canvas and the board.
		static Transform GameScreen()
		{
			NewPrefabHolder();
			Transform hud = Ui("GameHUD", null, typeof(Canvas), typeof(CanvasScaler), typeof(ScaleCanvas), typeof(GameHUD)).transform;
			Tmp("OpponentNameText", hud);
			Img("OpponentAvatarImage", hud);
			Tmp("OpponentRankText", hud);
			Tmp("WinsText", hud, "0");
			Tmp("DrawsText", hud, "0");
			Tmp("LossesText", hud, "0");
			Img("ThoughtBubble", hud);
			Btn("PreviousOpponentButton", hud);
			Btn("NextOpponentButton", hud);
			Btn("OpponentSkillsButton", hud);
			Tmp("MovesText", hud, "0");
			Img("TimerImage", hud);
			Tmp("TimerText", hud);
			Undo("UndoButton", hud);
			SkillsWindow("OpponentSkillDetailsWindow", hud);

			StartDialog("StartGameDialog", hud, "Standard", null);
			StartDialog("StartTimedGameDialog", hud, "Timed Game", TimedGameSeconds);
			StartDialog("StartTimedTurnsGameDialog", hud, "Timed Turns", TimedTurnSeconds);

			GameOver("GameWonDialog", hud, typeof(GameWonDialog), false, false);
			GameOver("GameLostDialog", hud, typeof(GameLostDialog), true, true);
			GameOver("GameDrawnDialog", hud, typeof(GameDrawnDialog), false, false);
			GameOver("TimeUpDialog", hud, typeof(TimeUpDialog), false, true);

			Board("Board", null, true);
			Obj("TapScreenMessage", null, typeof(SpriteRenderer), typeof(TapScreenMessage));
			return hud;
		}

		static UndoButton Undo(string name, Transform parent)
		{
			UndoButton undo = Ui<UndoButton>(name, parent);
			Tmp("TokensText", undo.transform, "0");
			return undo;
		}

		static OpponentSkillDetailsWindow SkillsWindow(string name, Transform parent)
		{
			OpponentSkillDetailsWindow window = Ui<OpponentSkillDetailsWindow>(name, parent);
			foreach (string field in new string[] { "playStyle", "concentration", "tactics", "speed" })
				Set(window, field, Tmp(char.ToUpper(field[0]) + field.Substring(1) + "Text", window.transform));
			Btn("OkButton", window.transform);
			window.gameObject.SetActive(false);
			return window;
		}

		static void StartDialog(string name, Transform hud, string mode, int[] seconds)
		{
			GameObject go = Ui(name, hud, typeof(StartGameDialog));
			go.GetComponent<StartGameDialog>().gameName = mode;
			if (seconds != null)
			{
				Dropdown dropdown = Ui<Dropdown>("TimeLimitDropdown", go.transform);
				foreach (int s in seconds)
					dropdown.options.Add(new Dropdown.OptionData(s % 60 == 0 ? (s / 60) + " minutes" : s + " seconds"));
				go.AddComponent<StartGameDropdownHandler>();
			}
			Set(go.GetComponent<StartGameDialog>(), "tweenDialog", Tween(go, true));
			Btn("GoToMenuButton", go.transform);
			Btn("StartGameButton", go.transform);
		}

		static void GameOver(string name, Transform hud, Type type, bool undo, bool disableOnAwake)
		{
			GameObject go = Ui(name, hud, type, typeof(DialogGameDetails));
			DialogGameDetails details = go.GetComponent<DialogGameDetails>();
			Set(details, "timeTakenText", Txt("TimeTakenText", go.transform));
			Set(details, "movesMadeText", Txt("MovesMadeText", go.transform));
			Set(details, "undoesUsedText", Txt("UndoesUsedText", go.transform));
			Set(details, "goldEarnedText", Txt("GoldEarnedText", go.transform));
			Stars(go.transform, 3);
			if (undo)
				((GameOverDialog)go.GetComponent(type)).undoButton = Undo("UndoButton", go.transform);
			Btn("ContinueButton", go.transform);
			// the won and drawn dialogs hide themselves in Start
			Set(go.GetComponent(type), "tweenDialog", Tween(go, disableOnAwake));
		}

		// A board: the counters' holder, the falling counter, the whose-move markers.
		static CounterBoard Board(string name, Transform parent, bool markers)
		{
			GameObject counter = Obj("Counter", prefabs, typeof(SpriteRenderer), typeof(Counter));
			Obj("Puff", counter.transform, typeof(ParticleSystem));
			Obj("DebugText", counter.transform, typeof(TextMeshPro));

			GameObject go = Obj(name, parent, typeof(CounterLayoutGrid), typeof(CounterBoard), typeof(ObjectScaler));
			CounterBoard board = go.GetComponent<CounterBoard>();
			CounterLayoutGrid grid = go.GetComponent<CounterLayoutGrid>();
			grid.origin = new Vector2(-3f, -3f);
			grid.counterSize = new Vector2(1f, 1f);
			Set(board, "counterPrefab", counter.GetComponent<Counter>());
			board.humanCounter = MenuScene.CounterSprite(0);
			board.computerCounter = MenuScene.CounterSprite(1);
			Obj("Counters", go.transform);
			GameObject tween = Obj("TweenCounter", go.transform, typeof(SpriteRenderer), typeof(TweenCounter));
			tween.transform.localPosition = new Vector3(0f, 5f, 0f);
			if (markers)
			{
				Obj("YourMove", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Blank("YourMove");
				Obj("OpponentMove", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Blank("OpponentMove");
			}
			return board;
		}

		static AIOpponent AI(Opponent o, Transform parent)
		{
			GameObject go = Obj(o.name, parent, typeof(AIBrain), typeof(AIOpponent));
			AIBrain brain = go.GetComponent<AIBrain>();
			brain.errorChance = o.error;
			brain.attitude = o.attitude;
			brain.randomAttitude = o.attitudeChange > 0;
			brain.attitudeChangeChance = o.attitudeChange;
			AIOpponent ai = go.GetComponent<AIOpponent>();
			ai.brain = brain;
			ai.avatar = Blank(o.name);
			ai.thinkingSpeed = o.speed;
			ai.difficultyRank = o.rank;
			return ai;
		}

		public static void MessageBoxNew(Transform parent)
		{
			GameObject go = Dialog("MessageBoxNew", parent, false, typeof(MessageBoxNew));
			Tmp("MessageText", go.transform);
			Btn("OkayButton", go.transform);
			Btn("CancelButton", go.transform);
		}

		// The leagues of five computer players each, and the computer-only games' manager and board.
		public static void LeagueManager()
		{
			GameObject go = Obj("LeagueManager", null, typeof(LeagueManager));
			string[] fields = { "league3Players", "league2Players", "league1Players" };
			for (int l = 0; l < leagues.Length; l++)
			{
				Transform holder = Obj(leagueNames[l] + "League", go.transform).transform;
				AIOpponent[] players = new AIOpponent[leagues[l].Length];
				for (int i = 0; i < players.Length; i++)
					players[i] = AI(leagues[l][i], holder);
				Set(go.GetComponent<LeagueManager>(), fields[l], players);
			}
			GameObject aiOnly = Obj("AIOnlyGameManager", go.transform, typeof(AIOnlyGameManager));
			Board("AiOnlyBoard", aiOnly.transform, false);
		}

		static void NewSeasonDialog(Transform hud)
		{
			GameObject go = Dialog("StartNewSeasonDialog", hud, false, typeof(StartNewSeasonDialog));
			Set(go.GetComponent<StartNewSeasonDialog>(), "tweenDialog", go.GetComponent<TweenDialog>());

			ToggleGroup leagues = Ui<ToggleGroup>("Leagues", go.transform);
			for (int i = 0; i < leagueNames.Length; i++)
			{
				Toggle t = Tgl(leagueNames[i] + " Toggle", leagues.transform, leagues, i == 0);
				t.gameObject.AddComponent<ToggleData>().data = i;
				Img("Padlock", t.transform);
			}

			ToggleGroup modes = Ui<ToggleGroup>("GameModes", go.transform);
			Tgl("Standard Toggle", modes.transform, modes, true);
			Tgl("Timed Game Toggle", modes.transform, modes, false).gameObject.AddComponent<ToggleIntArrayData>().values = TimedGameSeconds;
			Tgl("Timed Turns Toggle", modes.transform, modes, false).gameObject.AddComponent<ToggleIntArrayData>().values = TimedTurnSeconds;

			Transform difficulty = Ui("Difficulty", go.transform, typeof(CanvasGroup)).transform;
			ToggleGroup stars = Ui<ToggleGroup>("StarGrid", difficulty);
			for (int i = 0; i < difficulties.Length; i++)
				Tgl(difficulties[i] + " Toggle", stars.transform, stars, i == 0);
			difficulty.GetComponent<CanvasGroup>().interactable = false;

			Btn("CancelButton", go.transform);
			Btn("StartButton", go.transform);
		}

		static void LeagueGameDialog(Transform hud)
		{
			GameObject go = Dialog("StartLeagueGameDialog", hud, true, typeof(StartLeagueGameDialog));
			Set(go.GetComponent<StartLeagueGameDialog>(), "tweenDialog", go.GetComponent<TweenDialog>());
			Tmp("Title", go.transform);
			Img("LeagueOpponentAvatar", go.transform);
			Tmp("LeagueOpponentNameText", go.transform);
			foreach (string text in new string[] { "SeasonStartedText", "LeagueText", "DifficultyText", "GameModeText", "RoundText", "PositionText" })
				Tmp(text, go.transform);
			SkillsWindow("LeagueOpponentSkillDetailsWindow", go.transform);
			Btn("CancelButton", go.transform);
			Btn("ContinueButton", go.transform);
		}

		static void EndOfSeason(Transform hud)
		{
			// it hides itself in Start, so its tween leaves it awake
			GameObject go = Dialog("EndOfSeasonDialog", hud, false, typeof(EndOfSeasonDialog));
			foreach (string text in new string[] { "FinalPosition", "TotalPoints", "PrizeMoney", "BonusReward" })
				Tmp(text + "Text", Ui(text, go.transform).transform);
			Stars(go.transform, 3);
			Btn("LeagueTableButton", go.transform);
			Btn("CloseButton", go.transform);
		}
	}
}
