/*
 * Keeps one persistent GameModeManager that finds game modes by display name and sets the time
 * limit of timed modes from per-difficulty timer tables.
 */
using UnityEngine;

namespace Connect4 {
    public class GameModeManager : MonoBehaviour {

        static GameModeManager instance;
        public GameMode[] gameModes;

        [SerializeField]
        TimerSettings[] timerSettings;

        [SerializeField]
        SpriteRenderer missedTurnSprite;

        void Awake() {
            // A later copy destroys itself, so the first instance remains.
            if (instance != null) {
                DestroyImmediate(gameObject);
                return;
            }

            instance = this;
            DontDestroyOnLoad(this);
            missedTurnSprite.enabled = false;
        }

        /// <summary>
        /// Returns the shared component, so the time limit set here lasts until the next lookup.
        /// difficulty must be a valid table index. Throws if no mode has that name.
        /// </summary>
        public static GameMode GetGameMode(string gameModeName, int difficulty) {
            foreach (GameMode gameMode in instance.gameModes) {
                if (gameMode.GetDisplayName() == gameModeName) {
                    // "Timed Game" reads table 0 and "Timed Turns" reads table 1, matching
                    // GetTimerValues.
                    if (gameModeName == "Timed Game") {
                        ((TimedGameMode)gameMode).timeLimit = instance.timerSettings[0].timerValues[difficulty];
                    }
                    if (gameModeName == "Timed Turns") {
                        ((TimedTurnsGameMode)gameMode).timeLimit = instance.timerSettings[1].timerValues[difficulty];
                    }
                    return gameMode;
                }
            }

            throw new System.Exception("Couldn't find gameMode");
        }

        public static int[] GetTimerValues(string gameName) {
            if (gameName == "Timed Game")
                return instance.timerSettings[0].timerValues;
            if (gameName == "Timed Turns")
                return instance.timerSettings[1].timerValues;
            throw new System.Exception("Invalid game name");
        }
    }
}
