/*
 * Gives the human one time budget for the whole game. UpdateTick counts time only while the
 * manager waits for the human's move. When the limit runs out it sets winner to timeup, and the
 * manager's Update then ends the game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Connect4
{
	public class TimedGameMode : GameMode
	{
		public float timeLimit;
		public float timeUsed;
		protected SinglePlayerGameManager gameManager;

		public override string GetDisplayName()
		{
			return "Timed Game";
		}

		public override void Reset()
		{
			timeUsed = 0;
			SetTimerDisplay();
		}

		public float timeLeft
		{
			get
			{
				return timeLimit - timeUsed;
			}
		}

		public void SetTimerDisplay()
		{
			// percent runs from 0 to 91, so fillSpeed falls from 0.66 to about 0.06. The shown
			// time adds one second but is capped at the limit: 10 of 10 used shows 1.
			var percent = (timeUsed / timeLimit) * 91f;
			var fillSpeed = 0.66f - (0.0066f) * percent;
			GameHUD.SetTimerDisplay(Mathf.Min(timeLeft + 1, timeLimit), fillSpeed);
		}

		public override void UpdateTick()
		{
			if (gameManager == null)
			{
				gameManager = FindObjectOfType<SinglePlayerGameManager>();
			}

			if (gameManager.waitingForMove && gameManager.playerType == PlayerType.human)
			{
				timeUsed += Time.deltaTime;
				SetTimerDisplay();

				if (timeLimit - timeUsed <= 0.0f)
				{
					gameManager.waitingForMove = false;
					gameManager.winner = GameStatus.timeup;
				}
			}
		}

		public void SetTimerValue(float value)
		{
			if (gameManager == null)
			{
				gameManager = FindObjectOfType<SinglePlayerGameManager>();
			}

			timeUsed = 0;
			timeLimit = value;
			SetTimerDisplay();

			if(gameManager.opponent != null)
			{
				gameManager.opponent.LoadHistory();
				GameHUD.DisplayOpponentHistory(gameManager.opponent.winInfo);
			}
		}

		public override void MoveTick()
		{
		}
	}
}
