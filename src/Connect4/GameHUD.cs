using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Connect4
{
	/// <summary>
	/// The game scenes' canvas: start and game-over dialogs, moves, timer, undo tokens and the
	/// current opponent. Its children are found by name in Awake.
	/// </summary>
	public class GameHUD : MonoBehaviour
	{
		public static GameHUD instance;

		public CalculateAIResultsProgressDialog calculateAIResultsProgressDialog;

		StartGameDialog startGameDialog;

		GameOverDialog gameWonDialog;
		GameOverDialog gameLostDialog;
		GameOverDialog gameDrawnDialog;
		GameOverDialog timeUpDialog;

		TextMeshProUGUI movesText;
		Image timerImage;
		TextMeshProUGUI timerText;

		UndoButton undoButton;

		Button previousOpponentButton;
		Button nextOpponentButton;
		Button opponentSkillsButton;
		OpponentSkillDetailsWindow opponentSkillDetailsWindow;

		TextMeshProUGUI opponentNameText;
		Image opponentAvatarImage;
		TextMeshProUGUI opponentRankText;
		TextMeshProUGUI winsText;
		TextMeshProUGUI drawsText;
		TextMeshProUGUI lossesText;
		Image thoughtBubble;

		void Awake()
		{
			instance = this;

			gameWonDialog = transform.FindAnyChild<GameOverDialog>("GameWonDialog");
			gameLostDialog = transform.FindAnyChild<GameOverDialog>("GameLostDialog");
			gameDrawnDialog = transform.FindAnyChild<GameOverDialog>("GameDrawnDialog");
			timeUpDialog = transform.FindAnyChild<GameOverDialog>("TimeUpDialog");

			movesText = transform.FindAnyChild<TextMeshProUGUI>("MovesText");
			timerImage = transform.FindAnyChild<Image>("TimerImage");
			timerText = transform.FindAnyChild<TextMeshProUGUI>("TimerText");

			undoButton = transform.FindAnyChild<UndoButton>("UndoButton");
			undoButton.onClick.AddListener(() => { SinglePlayerGameManager.instance.UseUndoToken(null); });

			previousOpponentButton = transform.FindAnyChild<Button>("PreviousOpponentButton");
			previousOpponentButton.onClick.AddListener(() => { SinglePlayerGameManager.instance.ChangeOpponent(-1); });
			nextOpponentButton = transform.FindAnyChild<Button>("NextOpponentButton");
			nextOpponentButton.onClick.AddListener(() => { SinglePlayerGameManager.instance.ChangeOpponent(1); });

			opponentSkillsButton = transform.FindAnyChild<Button>("OpponentSkillsButton");
			opponentSkillsButton.onClick.AddListener(() => { DisplayOpponentSkillsWindow(); });
			opponentSkillDetailsWindow = transform.FindAnyChild<OpponentSkillDetailsWindow>("OpponentSkillDetailsWindow");

			opponentNameText = transform.FindAnyChild<TextMeshProUGUI>("OpponentNameText");
			opponentAvatarImage = transform.FindAnyChild<Image>("OpponentAvatarImage");
			opponentRankText = transform.FindAnyChild<TextMeshProUGUI>("OpponentRankText");
			winsText = transform.FindAnyChild<TextMeshProUGUI>("WinsText");
			drawsText = transform.FindAnyChild<TextMeshProUGUI>("DrawsText");
			lossesText = transform.FindAnyChild<TextMeshProUGUI>("LossesText");
			thoughtBubble = transform.FindAnyChild<Image>("ThoughtBubble");

			// only present in the league game
			calculateAIResultsProgressDialog = transform.FindAnyChild<CalculateAIResultsProgressDialog>("CalculateAIResultsProgressDialog");

			// the opponent can be changed only while a game's start dialog is up, and undo only in a game
			ChangeOpponentButtonsEnabled(false);
			UndoButtonInteractable(false);
			OpponentSkillDisplayButtonActive(false);
			ShowOpponentThoughtBubble(false);
		}

		/// <summary>
		/// Picks the start dialog by its object's name: "StartGameDialog", "StartTimedGameDialog" or
		/// "StartTimedTurnsGameDialog".
		/// </summary>
		public static void SetStartGameDialog(string dialogName)
		{
			instance.startGameDialog = instance.transform.FindAnyChild<StartGameDialog>(dialogName);
		}

		public static void SetStartGameDialog(StartGameDialog dialog)
		{
			instance.startGameDialog = dialog;
		}

		public static StartGameDialog GetStartGameDialog()
		{
			return instance.startGameDialog;
		}

		/// <summary>
		/// The callback runs once the player has started the game and the dialog is hidden.
		/// </summary>
		public static void ShowStartGameDialog(Action startGameCallback)
		{
			instance.startGameDialog.ShowDialog(startGameCallback);
		}

		public static void ShowGameOverDialog(GameStatus winner, GameInfo info, Action<DialogResult> hiddenCallback)
		{
			switch (winner)
			{
				case GameStatus.humanWin:
					instance.gameWonDialog.ShowDialog(info, hiddenCallback);
					break;
				case GameStatus.computerWin:
					instance.gameLostDialog.ShowDialog(info, hiddenCallback);
					break;
				case GameStatus.draw:
					instance.gameDrawnDialog.ShowDialog(info, hiddenCallback);
					break;
				case GameStatus.timeup:
					instance.timeUpDialog.ShowDialog(info, hiddenCallback);
					break;
			}
		}

		public static void SetMovesText(int moves)
		{
			instance.movesText.text = moves.ToString();
		}

		/// <summary>
		/// Shows the whole seconds left. The colour is a hue: TimedGameMode sends 0.66 (blue) at the
		/// start down to about 0.06 (orange-red) as the time runs out.
		/// </summary>
		public static void SetTimerDisplay(float secondsLeft, float colourHue)
		{
			instance.timerImage.gameObject.SetActive(true);
			instance.timerText.gameObject.SetActive(true);

			instance.timerText.text = ((int)secondsLeft).ToString();
			instance.timerImage.color = Color.HSVToRGB(colourHue, 1f, 1f);
		}

		/// <summary>
		/// The Standard mode has no timer.
		/// </summary>
		public static void SetTimerDisplay()
		{
			instance.timerImage.gameObject.SetActive(false);
			instance.timerText.gameObject.SetActive(false);
		}

		/// <summary>
		/// Every undo button on the HUD shows the count, the game-over dialogs' ones included.
		/// </summary>
		public static void SetUndoButtonsText(int undoTokens)
		{
			foreach (UndoButton button in instance.GetComponentsInChildren<UndoButton>(true))
			{
				button.SetTokensText(undoTokens);
				// a game-over dialog's undo needs a token; the in-game undo keeps UndoButtonInteractable's rule
				if (button != instance.undoButton)
					button.interactable = undoTokens > 0;
			}
		}

		public static void UndoButtonInteractable(bool interactable)
		{
			instance.undoButton.interactable = interactable;
		}

		public static void DisplayOpponentDetails(AIOpponent opponent)
		{
			instance.opponentNameText.text = opponent.name;
			instance.opponentAvatarImage.sprite = opponent.avatar;
			instance.opponentRankText.text = opponent.difficultyRank.ToString();
		}

		public static void DisplayOpponentHistory(AIOpponent.WinInfo winInfo)
		{
			instance.winsText.text = winInfo.wins.ToString();
			instance.drawsText.text = winInfo.draws.ToString();
			instance.lossesText.text = winInfo.losses.ToString();
		}

		public static void ChangeOpponentButtonsEnabled(bool enabled)
		{
			instance.previousOpponentButton.interactable = enabled;
			instance.nextOpponentButton.interactable = enabled;
		}

		public void OpponentSkillDisplayButtonActive(bool active)
		{
			opponentSkillsButton.gameObject.SetActive(active);
		}

		public static void DisplayOpponentSkillsWindow()
		{
			instance.opponentSkillDetailsWindow.Show(SinglePlayerGameManager.instance.opponent, null);
		}

		public static void ShowOpponentThoughtBubble(bool show)
		{
			instance.thoughtBubble.gameObject.SetActive(show);
		}

		/// <summary>
		/// Raises the HUD canvas above the board, as LeagueGameManager does between games.
		/// </summary>
		public static void BringToFront()
		{
			instance.GetComponent<Canvas>().sortingOrder = 3;
		}
	}
}
