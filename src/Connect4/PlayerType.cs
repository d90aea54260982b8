namespace Connect4
{
	/// <summary>
	/// A counter's playerNumber is (int)playerType.
	/// </summary>
	public enum PlayerType
	{
		human = 0,
		computer = 1
	}
}
