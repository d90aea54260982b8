/*
 * Runs a single-player game against a chosen AI opponent, handing turns back and forth through the
 * waitingForMove and playerType fields, which Update polls each frame. Update requests the
 * opponent's move on the computer's turn, keeps the undo button in step, ticks the game mode and
 * calls GameOver once winner is set; human moves arrive through DoHumanMove. Both move paths drop
 * a counter, check for a winner and pass the turn. GameOver's dialog either awards gold and starts
 * the next game or spends an undo token to resume. The opponent index and undo tokens come from
 * GameSparks, with local defaults when not signed in.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System;

namespace Connect4
{
	public class SinglePlayerGameManager : GameManagerBase
	{
		public static SinglePlayerGameManager instance;

		public CounterBoard gameBoard;

		[HideInInspector]
		public PlayerType playerType;

		[HideInInspector]
		public bool waitingForMove;

		[HideInInspector]
		public GameStatus winner;

		[SerializeField]
		protected AIOpponent[] opponents;
		/// <summary>
		/// Default index, also the fallback in SetOpponentIndex; the opponent property reads
		/// opponents at this index.
		/// </summary>
		protected int opponentIndex = 6;

		[HideInInspector]
		public GameInfo gameInfo = new GameInfo();

		public GameMode gameMode;
		public int undoTokens;

		public AIOpponent opponent
		{
			get
			{
				// Returns null when there are no opponents; ChangeOpponent keeps the index in
				// range by clamping.
				return (opponents.Length > 0) ? opponents[opponentIndex] : null;
			}
		}

		/// <summary>
		/// Only the first game after Awake picks a random starting player; later games start with
		/// whichever side playerType was left at.
		/// </summary>
		private bool firstGameSinceAwake;

		protected virtual void Awake()
		{
			instance = this;
			tag = "GameManager";

			GameHUD.SetStartGameDialog(PlayerPrefs.GetString("StartGameDialog"));
			gameMode = GameModeManager.GetGameMode(GameHUD.GetStartGameDialog().gameName, 0);
			gameBoard = GameObject.Find("Board").GetComponent<CounterBoard>();
			playerType = PlayerType.computer;
			winner = GameStatus.noWinner;

			// Replaces any serialized array with the AIOpponent components found under this
			// object.
			opponents = GetComponentsInChildren<AIOpponent>();

			AIOpponent.LoadOpponentsHistory(() =>
			{
				Debug.Log("History loaded");
			});

			LoadUndoTokens();

			gameMode.Reset();

			firstGameSinceAwake = true;
		}

		protected void LoadUndoTokens()
		{
			if (GS.Authenticated)
			{
				new AccountDetailsRequest().Send((response) =>
				{
					// a failed request has no goods to count
					if (response.HasErrors)
						return;
					// A missing UNDO_TOKEN count becomes 0.
					undoTokens = (int)response.VirtualGoods.GetNumber("UNDO_TOKEN").GetValueOrDefault();
					GameHUD.SetUndoButtonsText(undoTokens);
				});
			}
			else
			{
				// Players who are not signed in get one local undo token.
				undoTokens = 1;
				GameHUD.SetUndoButtonsText(undoTokens);
			}
		}

		private void Start()
		{
			// The manager starts disabled, so Unity skips Update and both move methods return
			// until StartNewGame enables it.
			enabled = false;
		}

		protected virtual void OnLevelWasLoaded(int levelNum)
		{
			// The opponent index, from the server or the fallback, must be known before the
			// opponent's history is shown and the first game starts.
			SetOpponentIndex((index) =>
			{
				opponent.LoadHistory();
				GameHUD.DisplayOpponentHistory(opponent.winInfo);

				GameHUD.DisplayOpponentDetails(opponent);

				gameInfo.aiOpponent = opponent;
				StartNewGame();

				if (SceneManager.GetActiveScene().name != "Opening Menu")
				{
					Fader.FadeIn();
				}
			});
		}

		private void Update()
		{
			// ComputerMove clears waitingForMove at once, so although Update runs every frame the
			// move is requested only once per turn.
			if (waitingForMove && playerType == PlayerType.computer)
			{
				ComputerMove();
			}

			// Undo is offered only on the human's turn and only when UndoSystem holds more than
			// one entry.
			GameHUD.UndoButtonInteractable(waitingForMove && playerType == PlayerType.human && UndoSystem.undoCount > 1);

			if (gameMode != null)
				gameMode.UpdateTick();

			// GameOver sets enabled to false, so Update stops and GameOver runs once per result.
			if (winner != GameStatus.noWinner)
			{
				GameOver();
			}
		}

		private void ComputerMove()
		{
			if (!enabled)
				return;

			// Cleared before the asynchronous move so that no second move starts; it is set again
			// only if the drop leaves no winner.
			waitingForMove = false;
			opponent.GetMove(gameBoard, (space) =>
			{
				gameBoard.DropCounter(space.x, playerType, () =>
				{
					gameInfo.aiMovesMade++;

					winner = gameBoard.CheckWinner();

					playerType = PlayerType.human;

					gameBoard.ShowWhoseMove(playerType);

					// The next turn is opened only while CheckWinner returns a negative status.
					if (winner < 0)
					{
						waitingForMove = true;

						// The tap hint is offered only before the human's first move;
						// TapScreenMessage limits it further to a single showing.
						if (gameInfo.humanMovesMade < 1)
						{
							TapScreenMessage.Show();
						}
					}
				});
			});
		}

		public void DoHumanMove(int column)
		{
			if (!enabled)
				return;

			TapScreenMessage.Hide();

			waitingForMove = false;

			gameBoard.DropCounter(column, playerType, () =>
			{
				// Runs after the counter lands; TimedTurnsGameMode uses it to reset the turn
				// clock.
				gameMode.MoveTick();

				gameInfo.humanMovesMade++;

				GameHUD.SetMovesText(gameInfo.humanMovesMade);

				winner = gameBoard.CheckWinner();

				playerType = PlayerType.computer;

				gameBoard.ShowWhoseMove(playerType);

				if (winner < 0)
				{
					waitingForMove = true;
				}
			});
		}

		protected virtual void GameOver(Action callback = null)
		{
			gameBoard.hideWhoseMove();
			AnalyticsManager.SendGameOverEvent(gameMode, opponent, winner);

			// Only a real win or loss waits two seconds with the line flashing; other results,
			// such as timeup, go straight to the dialog.
			float gameOverDelay = 0f;
			if (winner == GameStatus.computerWin || winner == GameStatus.humanWin)
			{
				gameOverDelay = 2f;
			}

			//play the clip
			SoundManager.instance.playSoundEffect(winner == GameStatus.humanWin ? "Win" : "Lose", SoundManager.Mixer.SFX);

			// Disabling stops Update from calling GameOver again and blocks moves while the dialog
			// is up; every result except humanWin played the Lose clip above.
			enabled = false;
			gameBoard.FlashLine(winner);
			GameHUD.UndoButtonInteractable(false);
			Yield.Pause(gameOverDelay, this, () =>
			{
				gameBoard.StopFlashLine();
				// Declared first so that the lambda can pass itself back to ShowGameOverDialog
				// when an undo is refused.
				Action<DialogResult> hiddenCallback = null;
				GameHUD.ShowGameOverDialog(winner, gameInfo, hiddenCallback = (result) =>
				{
					// A yes accepts the result; any other answer tries to undo with a token.
					if (result == DialogResult.yes)
					{
						AwardGold(gameInfo.goldEarned);
						opponent.UpdateHistory(winner);
						GameHUD.DisplayOpponentHistory(opponent.winInfo);
						ContinueWithNextGame();
					}
					else
					{
						UseUndoToken((response) =>
						{
							if (!response.HasErrors)
							{
								//continue playing
								waitingForMove = true;
								// Clearing winner keeps Update from ending the game again on the
								// next frame.
								winner = GameStatus.noWinner;
								enabled = true;
							}
							else
							{
								// the undo was refused: the game stays over and its dialog shows again
								GameHUD.ShowGameOverDialog(winner, gameInfo, hiddenCallback);
							}
						});
					}
				});
			});
		}

		protected virtual void ContinueWithNextGame()
		{
			// The next game starts whatever the ad result is.
			AdManager.ShowInterstitialAd((adResult) =>
			{
				StartNewGame();
			});
		}

		/// <summary>
		/// Returns true on the AI's first two moves. After that, value 30 gives true 70 times in
		/// 100, since Range(0, 100) yields 0 to 99.
		/// </summary>
		public override bool RandomChance(int value)
		{
			if (instance.gameInfo.aiMovesMade < 2)
				return true;
			return UnityEngine.Random.Range(0, 100) >= value;
		}

		public virtual void StartNewGame()
		{
			GameHUD.ChangeOpponentButtonsEnabled(true);
			GameHUD.instance.OpponentSkillDisplayButtonActive(true);
			// The board is reset only after the start dialog calls back, so the previous board
			// stays in view until then.
			GameHUD.ShowStartGameDialog(() =>
			{
				AnalyticsManager.SendGameStartedEvent(gameMode, opponent);

				if (firstGameSinceAwake)
				{
					firstGameSinceAwake = false;

					Debug.Log("Choose random starting player");
					// Range(0, 1000) < 500 gives each side an even chance.
					playerType = UnityEngine.Random.Range(0, 1000) < 500 ? PlayerType.human : PlayerType.computer;
				}

				SaveOpponentIndex();

				gameBoard.ResetBoard();
				gameInfo.Reset();
				winner = GameStatus.noWinner;
				waitingForMove = true;
				GameHUD.ChangeOpponentButtonsEnabled(false);
				GameHUD.SetMovesText(gameInfo.humanMovesMade);
				gameMode.Reset();
				enabled = true;
				UndoSystem.Add();
				gameBoard.ShowWhoseMove(playerType);
				GameHUD.instance.OpponentSkillDisplayButtonActive(false);
			});
		}

		private void SaveOpponentIndex()
		{
			new LogEventRequest()
				.SetEventKey("SAVE_OPPONENT_INDEX")
				.SetEventAttribute("GAME_MODE", gameMode.GetType().Name)
				.SetEventAttribute("INDEX", opponentIndex)
				.SetEventAttribute("DIFFICULTY", opponent.gameModeDifficulty)
				.Send((response) =>
				{
					if (!response.HasErrors)
					{
						Debug.Log(response.ScriptData.JSON);
					}
				});
		}

		private void SetOpponentIndex(Action<int> callback)
		{
			// Without a GameSparks connection and sign-in, the default index 6 is used at once.
			if (!GS.Available || !GS.Authenticated)
			{
				opponentIndex = 6;

				callback(6);
				return;
			}
			new LogEventRequest()
				.SetEventKey("GET_OPPONENT_INDEX")
				.SetEventAttribute("GAME_MODE", gameMode.GetType().Name)
				.Send((okResponse) =>
				{
					Debug.Log(okResponse.ScriptData.JSON);
					// Missing fields become 0, so an empty reply selects the first opponent and
					// difficulty 0.
					opponentIndex = okResponse.ScriptData.GetInt("OpponentIndex").GetValueOrDefault();

					gameMode.difficulty = okResponse.ScriptData.GetInt("Difficulty").GetValueOrDefault();
					
					callback(okResponse.ScriptData.GetInt("OpponentIndex").GetValueOrDefault());
				},
				(errorResponse) =>
				{
					Debug.Log(errorResponse.JSONString);
					opponentIndex = 6;

					callback(6);
				},
				5);
		}

		private void AwardGold(int amount)
		{
			new LogEventRequest()
				.SetEventKey("GRANT_CURRENCY_1")
				.SetEventAttribute("AMOUNT", amount)
				.SetDurable(true)
				.Send((response) =>
				{
					if (!response.HasErrors)
					{
						Debug.Log("added gold");
					}
					else
					{
						Debug.Log("error adding gold");
					}
				});
		}

		public void ChangeOpponent(int direction)
		{
			// Clamping keeps the index inside the array: from 0, a direction of -1 stays at 0.
			opponentIndex = Mathf.Clamp(opponentIndex + direction, 0, opponents.Length - 1);
			gameInfo.aiOpponent = opponent;
			opponent.LoadHistory();
			GameHUD.DisplayOpponentHistory(opponent.winInfo);

			GameHUD.DisplayOpponentSkillsWindow();
			GameHUD.DisplayOpponentDetails(opponent);
		}

		/// <summary>
		/// The callback gets the server's response, or one built from empty data when the player is
		/// not signed in.
		/// </summary>
		public void UseUndoToken(Action<ConsumeVirtualGoodResponse> callback)
		{
			if (GS.Authenticated)
			{
				new ConsumeVirtualGoodRequest()
						.SetQuantity(1)
						.SetShortCode("UNDO_TOKEN")
						.Send((response) =>
						{
							// The undo and the token count change only when the server accepted
							// the request; the callback runs either way.
							if (!response.HasErrors)
							{
								//play the clip
								SoundManager.instance.playSoundEffect("Undo", SoundManager.Mixer.SFX, 0.5f);

								UndoSystem.Undo();
								undoTokens--;
								GameHUD.SetUndoButtonsText(undoTokens);
							}

							if (callback != null)
								callback(response);
						});
			}
			else
			{
				UndoSystem.Undo();
				// When not signed in, the undo happens locally and the count drops with no server
				// check.
				undoTokens--;
				GameHUD.SetUndoButtonsText(undoTokens);

				if (callback != null)
					callback(new ConsumeVirtualGoodResponse(new GSData()));
			}
		}

		/// <summary>
		/// Searches every loaded assembly for a Component subclass whose simple name matches and
		/// returns the first one found, or null; null or empty names return null at once.
		/// </summary>
		public static Type GetComponentTypeByName(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;

			var componentType = typeof(Component);
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (var type in asm.GetTypes())
				{
					if (componentType.IsAssignableFrom(type) && type.Name == name)
						return type;
				}
			}

			return null;
		}
	}
}
