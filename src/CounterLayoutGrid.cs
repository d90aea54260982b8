/*
 * Maps a column and row to origin plus each index times the counter size; for example, column 2
 * with width 1.5 lands 3 units past origin.x.
 */
using UnityEngine;

public class CounterLayoutGrid : MonoBehaviour {
    public Vector2 origin;
    public Vector2 counterSize;

    public Vector2 GetPosition(int column, int row) {
        return new Vector2(
            column * counterSize.x + origin.x,
            row * counterSize.y + origin.y
            );
    }
}
