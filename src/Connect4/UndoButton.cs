using UnityEngine.UI;
using TMPro;

namespace Connect4
{
	/// <summary>
	/// A button that spends an undo token; its text child shows how many tokens the player has.
	/// </summary>
	public class UndoButton : Button
	{
		TextMeshProUGUI tokensText;

		public void SetTokensText(int tokens)
		{
			if (tokensText == null)
				tokensText = GetComponentInChildren<TextMeshProUGUI>(true);

			tokensText.text = tokens.ToString();
		}
	}
}
