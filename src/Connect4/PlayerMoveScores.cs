/*
 * Holds the spaces returned by AIBrain.FindAvailableSpaces. bestScore reads the first entry's
 * moveScore, or 0 when the list is empty, and hasWinningMove becomes true at 9.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Connect4 
{
    public class PlayerMoveScores
    {
        public List<Vector2Int> bestSpaces = new List<Vector2Int>();

        protected PlayerMoveScores() { }
        public PlayerMoveScores(AIBrain brain)
        {
            bestSpaces = brain.FindAvailableSpaces();
        }

        public int bestScore { get { return bestSpaces.Count > 0 ? bestSpaces[0].moveScore : 0; } }
        public bool hasWinningMove { get { return bestScore >= 9; } }
    }
}
