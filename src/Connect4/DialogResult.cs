/*
 * The yes-or-no answer a dialog hands back, as the game-over dialogs pass it to their hidden
 * callback.
 */
namespace Connect4
{
	public enum DialogResult
	{
		yes,
		no
	}
}
