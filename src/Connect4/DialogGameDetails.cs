/*
 * Writes one game's time, human move count, undo count and gold into four serialized Text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Connect4
{
	public class DialogGameDetails : MonoBehaviour
	{
		[SerializeField] Text timeTakenText;
		[SerializeField] Text movesMadeText;
		[SerializeField] Text undoesUsedText;
		[SerializeField] Text goldEarnedText;

		public void DisplayDetails(GameInfo info)
		{
			TimeSpan time = TimeSpan.FromSeconds(info.timeTaken);
			// Uses only the minutes and seconds parts, so 125 seconds shows as 02:05 and whole
			// hours do not appear.
			timeTakenText.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
			movesMadeText.text = info.humanMovesMade.ToString();
			undoesUsedText.text = info.undoesUsed.ToString();
			goldEarnedText.text = info.goldEarned.ToString();
		}
	}
}
