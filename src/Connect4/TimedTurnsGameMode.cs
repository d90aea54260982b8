/*
 * Turns the timed mode into a per-turn clock: time is counted the same way on the human's turn,
 * but running out forfeits only that turn, and MoveTick resets the clock after each human move.
 */
using UnityEngine;

namespace Connect4
{
	public class TimedTurnsGameMode : TimedGameMode
	{
		[SerializeField]
		SpriteRenderer missedTurnSprite;

		public override string GetDisplayName()
		{
			return "Timed Turns";
		}

		void Awake()
		{
			missedTurnSprite.enabled = false;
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
					MissTurn();
				}
			}
		}

		/// <summary>
		/// Bounces the missed-turn sprite in, raises it two units over 1.5 seconds and fades it
		/// from the one-second mark. It then gives the turn to the computer with waitingForMove set
		/// so Update makes its move, and restarts the clock.
		/// </summary>
		void MissTurn()
		{
			missedTurnSprite.enabled = true;
			missedTurnSprite.transform.localPosition = Vector3.zero;
			missedTurnSprite.transform.localScale = Vector3.zero;
			missedTurnSprite.color = Color.white;

			var flow = new GoTweenFlow();
			flow.autoRemoveOnComplete = true;
			flow.insert(0f,
				new GoTween(missedTurnSprite.transform, 1.5f,
					new GoTweenConfig().localPosition(Vector3.up * 2f, true),
					(result) => missedTurnSprite.enabled = false)
			);
			flow.insert(0f,
				new GoTween(missedTurnSprite.transform, 0.5f,
					new GoTweenConfig().scale(Vector3.one).setEaseType(GoEaseType.BounceOut))
			);
			flow.insert(1f,
				new GoTween(missedTurnSprite, 0.5f,
					new GoTweenConfig().colorProp("color", Color.clear))
			);
			flow.play();

			gameManager.waitingForMove = true;
			gameManager.playerType = PlayerType.computer;
			timeUsed = 0;
		}

		public override void MoveTick()
		{
			timeUsed = 0;
		}
	}
}
