/*
 * Base for game managers, holding the starting player and a RandomChance hook.
 */
using UnityEngine;

namespace Connect4 {
    public abstract class GameManagerBase : MonoBehaviour {

        public PlayerType startingPlayerType = PlayerType.human;

        public abstract bool RandomChance(int value);
    }
}
