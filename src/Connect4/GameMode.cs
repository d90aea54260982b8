/*
 * Abstract base for game modes: a difficulty value, a display name, a reset, and update and move
 * ticks.
 */
using UnityEngine;

namespace Connect4 {
    public abstract class GameMode : MonoBehaviour {
        public int difficulty;

        public abstract string GetDisplayName();
        public abstract void Reset();
        public abstract void UpdateTick();
        public abstract void MoveTick();
    }
}
