/*
 * Tracks statistics for one game: move and undo counts, and time measured with Unity's game clock
 * since the last Reset.
 */
namespace Connect4 {
    public class GameInfo {

        float startTime;

        public int humanMovesMade = 0;
        public int aiMovesMade = 0;

        public int undoesUsed = 0;

        public AIOpponent aiOpponent;
        public int goldEarned = 0;

        /// <summary>
        /// Leaves goldEarned and aiOpponent unchanged.
        /// </summary>
        public void Reset() {
            startTime = UnityEngine.Time.time;
            humanMovesMade = 0;
            undoesUsed = 0;
            aiMovesMade = 0;
        }

        public float timeTaken {
            get { return UnityEngine.Time.time - startTime; }
        }

        public int totalMovesMade {
            get { return humanMovesMade + aiMovesMade; }
        }
    }
}
