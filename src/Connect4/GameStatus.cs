namespace Connect4
{
	/// <summary>
	/// A game's state: noWinner (-1) while play goes on. humanWin and computerWin are the winning
	/// counter's playerNumber; player0Won and player1Won are the same values for the two seats of a
	/// computer-only game.
	/// </summary>
	public enum GameStatus
	{
		noWinner = -1,
		humanWin = 0,
		computerWin = 1,
		draw = 2,
		timeup = 3,
		player0Won = humanWin,
		player1Won = computerWin
	}
}
