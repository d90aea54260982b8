/*
 * Serializable integer grid position that also carries a move score; zero returns a new instance
 * on each call, so callers may change it.
 */
using UnityEngine;

namespace Connect4
{
	[System.Serializable]
	public class Vector2Int
	{
		public int x;
		public int y;
		public int moveScore;
		string patternName;

		public Vector2Int()
		{
		}

		public Vector2Int(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2Int zero
		{
			get
			{
				return new Vector2Int(0, 0);
			}
		}

		public override string ToString()
		{
			return string.Format("x: {0}, y: {1}", x, y);
		}
	}
}
