using System.Collections.Generic;
using UnityEngine;

namespace Connect4
{
	/// <summary>
	/// Snapshots of the running game's board: which player holds each cell, whether its counter is
	/// shown and with which sprite. Undo puts the board back to the newest one and drops it.
	/// </summary>
	public static class UndoSystem
	{
		struct Cell
		{
			public int playerNumber;
			public bool isEnabled;
			public Sprite sprite;
		}

		static Stack<Cell[,]> snapshots = new Stack<Cell[,]>();

		public static int undoCount
		{
			get { return snapshots.Count; }
		}

		static CounterBoard board
		{
			get { return SinglePlayerGameManager.instance.gameBoard; }
		}

		public static void Add()
		{
			Cell[,] cells = new Cell[board.width, board.height];
			for (int x = 0; x < board.width; x++)
			{
				for (int y = 0; y < board.height; y++)
				{
					Counter counter = board.m_BoardSpaces[x, y];
					cells[x, y].playerNumber = counter.playerNumber;
					cells[x, y].isEnabled = counter.isEnabled;
					cells[x, y].sprite = counter.rend.sprite;
				}
			}
			snapshots.Push(cells);
		}

		/// <summary>
		/// Counts the undo in the running game's GameInfo; does nothing when there is no snapshot.
		/// </summary>
		public static void Undo()
		{
			if (snapshots.Count == 0)
				return;

			Cell[,] cells = snapshots.Pop();
			for (int x = 0; x < board.width; x++)
			{
				for (int y = 0; y < board.height; y++)
				{
					Counter counter = board.m_BoardSpaces[x, y];
					counter.playerNumber = cells[x, y].playerNumber;
					counter.SetSprite(cells[x, y].sprite);
					counter.isEnabled = cells[x, y].isEnabled;
				}
			}
			board.ShowPlayerNumbers();

			SinglePlayerGameManager.instance.gameInfo.undoesUsed++;
		}

		public static void Clear()
		{
			snapshots.Clear();
		}
	}
}
