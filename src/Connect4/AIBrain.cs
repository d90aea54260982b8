/*
 * Picks four-in-a-row moves by scoring each playable cell, with no search ahead. GetBestMoves
 * copies the board, and GetPlayerMoveScore scores the cells from FindAvailableSpaces once for
 * player 1 and once for player 0. GetBestMoves keeps the side whose top score is higher and uses
 * attitude to break ties. A cell's score is the highest tier of pattern it completes.
 * GetPatternScore finds it by putting a trial counter into the shared m_boardSpaces copy, scanning
 * with CheckForPattern and resetting the cell to -1. The CheckOpponent methods then lower cells
 * that would hand player 0 a pattern on the cell above.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Connect4 {
    public class AIBase{}

    public class AILevel4 : AIBase {}

    public class AIBrain : MonoBehaviour {
        /// <summary>
        /// GetBestMoves casts Random.Range(0, 3) to this enum, so the three members must keep the
        /// values 0, 1 and 2.
        /// </summary>
        public enum Attitude {
            neutral = 0,
            defensive,
            aggressive
        }
        /// <summary>
        /// Chooses which singleton supplies RandomChance for _GetPatternScore: the AI-only manager
        /// when AiOnly is set, the single-player one otherwise.
        /// </summary>
        GameManagerBase gameManager{
            get{
                if(AiOnly)
                    return AIOnlyGameManager.instance;
                else
                    return SinglePlayerGameManager.instance;
            }
        }
        /// <summary>
        /// Passed to gameManager.RandomChance before every pattern scan; when that returns false
        /// the scan is skipped and the cell keeps its current score.
        /// </summary>
        public int errorChance = 0;
        public bool AiOnly;

        public Attitude attitude = Attitude.aggressive;
        public bool randomAttitude = false;
        /// <summary>
        /// When randomAttitude is set, each GetBestMoves call rerolls attitude with this percent
        /// chance: Random.Range(0, 100) yields 0 to 99, so 50 means values 0 to 49 reroll, half the
        /// calls.
        /// </summary>
        public int attitudeChangeChance = 50;
        
        /// <summary>
        /// Score tiers from highest to lowest. With per-player adjustment a player-0 match scores
        /// one less than its tier (999 for a win line), which is why each gate below compares
        /// against the tier minus 1.
        /// </summary>
        public const int WIN_LINE_SCORE = 1000;

        public const int PRIORITY_PATTERN_SCORE = 700;
        public const int DOUBLE_END_SCORE = 500;

        public const int STD_PATTERN_SCORE = 300;
        public const int PRE_DOUBLE_WIN = 200;

        /// <summary>
        /// Board from GetBoardCopy, indexed [x, y], where -1 marks an empty cell. Scoring writes
        /// trial counters into it and puts -1 back, so every method here shares it and must leave
        /// it restored.
        /// </summary>
        protected Counter[,] m_boardSpaces;
        protected int m_width;
        protected int m_height;

        /// <summary>
        /// Counts pattern scans: x for each scan that ran, y for each one skipped by RandomChance.
        /// Reset at the start of every GetBestMoves call.
        /// </summary>
        protected Vector2 aiResult;

        /// <summary>
        /// Player 1's best cells go in one list and player 0's in the other. Whichever list has the
        /// higher bestScore is returned outright. On a tie, attitude chooses: neutral merges both,
        /// defensive takes player 0's and aggressive takes player 1's.
        /// </summary>
        public List<Vector2Int> GetBestMoves (CounterBoard gameBoard){

            m_width = gameBoard.width;
            m_height = gameBoard.height;

            m_boardSpaces = gameBoard.GetBoardCopy ();

            if (randomAttitude == true) {
                if (Random.Range (0, 100) < attitudeChangeChance) {
                    attitude = (Attitude)Random.Range (0, 3);
                }
            }


            PlayerMoveScores placeCounterScores = new PlayerMoveScores (this);
            PlayerMoveScores blockingMoveScores = new PlayerMoveScores (this);

            aiResult = Vector2.zero;

            // Each call builds new cell objects from FindAvailableSpaces, so the two runs do not
            // share scores.
            blockingMoveScores = GetPlayerMoveScore (1);
            placeCounterScores = GetPlayerMoveScore (0);

            List<Vector2Int> response = null;

            if (blockingMoveScores.bestScore > placeCounterScores.bestScore) {
                response = blockingMoveScores.bestSpaces;
                return response;
            }

            if (blockingMoveScores.bestScore < placeCounterScores.bestScore) {
                response = placeCounterScores.bestSpaces;
                return response;
            }

            if (blockingMoveScores.bestScore == placeCounterScores.bestScore) {
                switch (attitude) {
                    case Attitude.neutral:
                        // The merged list holds a cell twice when both players share it as a top
                        // cell, doubling its odds under a uniform random pick such as
                        // GetMoveFast's.
                        blockingMoveScores.bestSpaces.AddRange (placeCounterScores.bestSpaces.ToArray ());
                        response = blockingMoveScores.bestSpaces;
                        break;
                    case Attitude.defensive:
                        response = placeCounterScores.bestSpaces;
                        break;
                    case Attitude.aggressive:
                    default:
                        response = blockingMoveScores.bestSpaces;
                        break;
                }
            }

            return response;
        }

        /// <summary>
        /// Scores each playable cell for playerToCheck, tier by tier, and a lower tier is only
        /// tried while the cell is still below the tier above. Example for player 0: a cell that
        /// completes a horizontal four scores 999, and 999 is not below 1000 - 1, so pattern7 and
        /// every lower tier are skipped.
        /// </summary>
        private PlayerMoveScores GetPlayerMoveScore(int playerToCheck) {

            List<Vector2Int> availableSpaces = FindAvailableSpaces ();

            foreach (Vector2Int space in availableSpaces) {
                
                // Mathf.Max reads the score before the call, so if the call overwrites moveScore
                // with a lower match, the earlier higher score is kept.
                space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, CounterPattern.Horizontal(4), WIN_LINE_SCORE));
                space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, CounterPattern.Vertical(4), WIN_LINE_SCORE));
                space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, CounterPattern.DiagonalUp(4), WIN_LINE_SCORE));
                space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, CounterPattern.DiagonalDown(4), WIN_LINE_SCORE));
                
                if(space.moveScore < AIBrain.WIN_LINE_SCORE-1) {
                    space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, CounterPattern.pattern7, PRIORITY_PATTERN_SCORE));
                }

                if(space.moveScore < AIBrain.PRIORITY_PATTERN_SCORE-1) {
                    space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, CounterPattern.DoubleEndHorizontal, DOUBLE_END_SCORE));
                    space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, CounterPattern.DoubleEndDiagonalUp, DOUBLE_END_SCORE));
                    space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, CounterPattern.DoubleEndDiagonalDown, DOUBLE_END_SCORE));
                }

                if(space.moveScore < AIBrain.DOUBLE_END_SCORE-1) {
                    foreach(CounterPattern p in CounterPattern.standardPatterns){
                        space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, p, STD_PATTERN_SCORE));
                    }
                }
                if(space.moveScore < AIBrain.STD_PATTERN_SCORE-1) {
                    foreach(var p in CounterPattern.preDoubleWins){
                        space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, p, PRE_DOUBLE_WIN));
                    }
                }

                // Last resort: runs of 2 and then 3 counters in any direction score 2 or 3, with
                // no per-player adjustment, so a run of 3 outranks a run of 2.
                if(space.moveScore < AIBrain.PRE_DOUBLE_WIN-1) {
                    var minSequence = 2;

                    for(int patternScore = minSequence ; patternScore < 4 ; patternScore ++ ) {
                        space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, CounterPattern.Horizontal(patternScore), patternScore, false));
                        space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, CounterPattern.Vertical(patternScore), patternScore, false));
                        space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, CounterPattern.DiagonalUp(patternScore), patternScore, false));
                        space.moveScore = Mathf.Max(space.moveScore, GetPatternScore(playerToCheck, space, CounterPattern.DiagonalDown(patternScore), patternScore, false));
                    }
                }

                // These always put player 1 on the space and test player 0 on the cell above,
                // whichever player is being scored. The win check runs last, so that a lower tier's
                // 1 cannot lift a space that gives away a win.
                CheckOpponentWouldGetPriorityPatternNextMove (space);
                CheckOpponentWouldGetDoubleEndPatternNextMove (space);
                CheckOpponentWouldGetStdPatternNextMove (space);
                CheckOpponentWouldGetPreDoubleNextMove (space);
                CheckOpponentWouldWinNextMove (space);
            }

            // Only the cells tied at this player's top score are kept.
            return new PlayerMoveScores(this){
                bestSpaces = GetBestScoresList(availableSpaces),
            };
        }

        /// <summary>
        /// If player 1 playing here would let player 0 complete a four on the cell directly above,
        /// the space's score drops to -1, below every space that does not.
        /// </summary>
        private void CheckOpponentWouldWinNextMove(Vector2Int space) {
            // Cells already scoring 999 or more skip this check, so a cell that itself completes a
            // four is never demoted.
            if (space.moveScore < AIBrain.WIN_LINE_SCORE-1) {
                m_boardSpaces [space.x, space.y].playerNumber = 1;

                var nextSpace = new Vector2Int (space.x, space.y + 1);
                // Only rows below 7 are tested; otherwise the cell above is not scored.
                if (nextSpace.y < 7) {
                    nextSpace.moveScore = Mathf.Max (nextSpace.moveScore, GetPatternScore (0, nextSpace, CounterPattern.Horizontal (4), WIN_LINE_SCORE));
                    nextSpace.moveScore = Mathf.Max (nextSpace.moveScore, GetPatternScore (0, nextSpace, CounterPattern.Vertical (4), WIN_LINE_SCORE));
                    nextSpace.moveScore = Mathf.Max (nextSpace.moveScore, GetPatternScore (0, nextSpace, CounterPattern.DiagonalUp (4), WIN_LINE_SCORE));
                    nextSpace.moveScore = Mathf.Max (nextSpace.moveScore, GetPatternScore (0, nextSpace, CounterPattern.DiagonalDown (4), WIN_LINE_SCORE));
                }

                m_boardSpaces [space.x, space.y].playerNumber = -1;

                // Player 0's win scores 999 after adjustment, and 999 > 998 triggers the demotion.
                if (nextSpace.moveScore > AIBrain.WIN_LINE_SCORE-2) {
                    space.moveScore = -1;
                }
            }
        }

        /// <summary>
        /// Demotes a cell to 1 when player 1 playing there would let player 0 form pattern7 on the
        /// cell above; cells already scoring 699 or more are left alone.
        /// </summary>
        private void CheckOpponentWouldGetPriorityPatternNextMove(Vector2Int space) {
            //Check opponent for a priority pattern
            if(space.moveScore < AIBrain.PRIORITY_PATTERN_SCORE-1) {
                m_boardSpaces [space.x, space.y].playerNumber = 1;

                var nextSpace = new Vector2Int (space.x, space.y + 1);
                if (nextSpace.y < 7) {
                    // A player-0 match scores 699 here, which the test below (> 698) catches.
                    nextSpace.moveScore = Mathf.Max (nextSpace.moveScore, GetPatternScore (0, nextSpace, CounterPattern.pattern7, PRIORITY_PATTERN_SCORE));
                }

                m_boardSpaces [space.x, space.y].playerNumber = -1;

                // A demoted space gets 1, which keeps it above one that gives away a win.
                if (nextSpace.moveScore > AIBrain.PRIORITY_PATTERN_SCORE-2) {
                    space.moveScore = 1;
                }
            }
        }
        /// <summary>
        /// Same as the pattern7 check, but for the three double-end patterns: a player-0 match
        /// scores 499, above the 498 cutoff, and demotes the cell to 1.
        /// </summary>
        private void CheckOpponentWouldGetDoubleEndPatternNextMove(Vector2Int space) {
            //Check opponent for a double end / winning 4 lines
            if(space.moveScore < AIBrain.DOUBLE_END_SCORE-1) {
                m_boardSpaces [space.x, space.y].playerNumber = 1;

                var nextSpace = new Vector2Int (space.x, space.y + 1);
                if (nextSpace.y < 7) {
                    nextSpace.moveScore = Mathf.Max (nextSpace.moveScore, GetPatternScore (0, nextSpace, CounterPattern.DoubleEndHorizontal, DOUBLE_END_SCORE));
                    nextSpace.moveScore = Mathf.Max (nextSpace.moveScore, GetPatternScore (0, nextSpace, CounterPattern.DoubleEndDiagonalUp, DOUBLE_END_SCORE));
                    nextSpace.moveScore = Mathf.Max (nextSpace.moveScore, GetPatternScore (0, nextSpace, CounterPattern.DoubleEndDiagonalDown, DOUBLE_END_SCORE));
                }

                m_boardSpaces [space.x, space.y].playerNumber = -1;

                if (nextSpace.moveScore > AIBrain.DOUBLE_END_SCORE-2) {
                    space.moveScore = 1;
                }
            }
        }
        /// <summary>
        /// Same check against every standard pattern, where a player-0 match scores 299. Demoted
        /// cells sit at 1, below every later gate, so the following checks still run on them.
        /// </summary>
        private void CheckOpponentWouldGetStdPatternNextMove(Vector2Int space) {
            if(space.moveScore < AIBrain.STD_PATTERN_SCORE-1) {
                m_boardSpaces [space.x, space.y].playerNumber = 1;

                var nextSpace = new Vector2Int (space.x, space.y + 1);
                if (nextSpace.y < 7) {
                    foreach(CounterPattern p in CounterPattern.standardPatterns){
                        nextSpace.moveScore = Mathf.Max(nextSpace.moveScore, GetPatternScore(0, nextSpace, p, AIBrain.STD_PATTERN_SCORE));
                    }
                }
                m_boardSpaces [space.x, space.y].playerNumber = -1;

                if (nextSpace.moveScore > AIBrain.STD_PATTERN_SCORE-2) {
                    space.moveScore = 1;
                }
            }
        }
        /// <summary>
        /// Last demotion before the win check; a player-0 pre-double match scores 199 and drops the
        /// cell to 1.
        /// </summary>
        private void CheckOpponentWouldGetPreDoubleNextMove(Vector2Int space) {
            if(space.moveScore < AIBrain.PRE_DOUBLE_WIN-1) {
                m_boardSpaces [space.x, space.y].playerNumber = 1;

                var nextSpace = new Vector2Int (space.x, space.y + 1);
                if (nextSpace.y < 7) {
                    foreach(var p in CounterPattern.preDoubleWins){
                        nextSpace.moveScore = Mathf.Max(nextSpace.moveScore, GetPatternScore(0, nextSpace, p, AIBrain.PRE_DOUBLE_WIN));
                    }
                }
                m_boardSpaces [space.x, space.y].playerNumber = -1;

                if (nextSpace.moveScore > AIBrain.PRE_DOUBLE_WIN-2) {
                    space.moveScore = 1;
                }
            }
        }

        /// <summary>
        /// Returns every cell tied for the highest moveScore. A bubble sort on a copy orders cells
        /// by descending score and only swaps strictly smaller scores, so ties keep
        /// FindAvailableSpaces' column order. Example: scores 3, 300, 1, 300 sort to 300, 300, 3,
        /// 1, and the two 300 cells are returned. An empty input makes scoreList[0] throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected List<Vector2Int> GetBestScoresList(List<Vector2Int> list) {
        Vector2Int[] scoreArray = new Vector2Int[list.Count];
            list.CopyTo (scoreArray);

            bool swapped = true;
            while (swapped) {

                swapped = false;

                for (int i = 0; i < scoreArray.Length - 1; i++) {
                    if (scoreArray [i].moveScore < scoreArray [i + 1].moveScore) {
                        Vector2Int temp = scoreArray [i];
                        scoreArray [i] = scoreArray [i + 1];
                        scoreArray [i + 1] = temp;
                        swapped = true;
                    }
                }
            }

            List<Vector2Int> scoreList = new List<Vector2Int> ();
            scoreList.AddRange (scoreArray);

            var highestScore = scoreList [0].moveScore;

            // Removal runs from the end so RemoveAt does not shift cells not yet checked.
            for(int i = scoreList.Count - 1; i >= 0; i--) {
                if(scoreList[i].moveScore < highestScore)
                    scoreList.RemoveAt(i);
            }


            return scoreList;
        }

        /// <summary>
        /// Gives one cell per column that is not full: the lowest y whose playerNumber is -1, found
        /// by scanning upward and stopping at the first empty cell. Full columns add nothing, and
        /// results come in ascending x.
        /// </summary>
        public List<Vector2Int> FindAvailableSpaces() {
            var list = new List<Vector2Int>();

            for (int x = 0; x < m_width; x++) {
                for (int y = 0; y < m_height; y++) {
                    if (m_boardSpaces [x, y].playerNumber == -1) {
                        list.Add (new Vector2Int (x, y));
                        break;
                    }
                }
            }


            return list;
        }

        /// <summary>
        /// Scores the pattern both ways round by taking the higher of the pattern and its Reversed
        /// form.
        /// </summary>
        public int GetPatternScore(int playerNumber, Vector2Int moveSpace, CounterPattern pattern, int score, bool adjustScorePerPlayer = true){

            return Mathf.Max(_GetPatternScore(playerNumber, moveSpace, pattern, score, adjustScorePerPlayer),
            				 _GetPatternScore(playerNumber, moveSpace, pattern.Reversed, score, adjustScorePerPlayer));
        }

        /// <summary>
        /// Places playerNumber's counter on moveSpace, then tries the pattern at every start from
        /// (0, 0) to (6, 6). Each match sets moveSpace.moveScore to score, or to score - 1 for
        /// player 0 when adjustScorePerPlayer is set (a win line gives 1000 for player 1, 999 for
        /// player 0). With no match, or when the scan is skipped, the cell's existing moveScore is
        /// returned.
        /// </summary>
        int _GetPatternScore(int playerNumber, Vector2Int moveSpace, CounterPattern pattern, int score, bool adjustScorePerPlayer = true){
            if(gameManager.RandomChance(errorChance)){
                aiResult.x ++;

                pattern.playerNumber = playerNumber;

                // moveSpace must be an empty cell, because the reset after the scan writes -1
                // back.
                m_boardSpaces [moveSpace.x, moveSpace.y].playerNumber = pattern.playerNumber;

                for (int x = 0; x < 7; x++) {
                    for (int y = 0; y < 7; y++) {

                        pattern.patternStartSpace.x = x;
                        pattern.patternStartSpace.y = y;


                        if (CheckForPattern (pattern, moveSpace)) {

                            if(adjustScorePerPlayer){
                                moveSpace.moveScore = pattern.playerNumber == 0 ? score - 1: score;
                            } else {
                                moveSpace.moveScore = score;
                            }

                        }
                    }
                }

                m_boardSpaces [moveSpace.x, moveSpace.y].playerNumber = -1;

            } else {
                aiResult.y ++;
            }
            return moveSpace.moveScore;

        }

        /// <summary>
        /// A match needs three things at the pattern's start offset. Every matchPlayerSpaces cell
        /// holds the pattern's player, and one of them is moveSpace. Every mustBeEmptySpaces cell
        /// is empty and rests on a counter or the bottom row. Every mustBeEmptySpaceOverSpaces cell
        /// is empty with an empty cell below it.
        /// </summary>
        public bool CheckForPattern(CounterPattern pattern, Vector2Int moveSpace){

            var checkSpace = Vector2Int.zero;
            var start = pattern.patternStartSpace;
            var found = false;

            foreach (Vector2Int p in pattern.matchPlayerSpaces){
                checkSpace.x = start.x + p.x;
                checkSpace.y = start.y + p.y;

                // A pattern already on the board that does not use moveSpace is rejected, so only
                // patterns the move itself creates score.
                if(checkSpace.x == moveSpace.x && checkSpace.y == moveSpace.y){
                    found = true;
                }

                if (!contains (checkSpace.x, checkSpace.y, pattern.playerNumber))
                    return false;
            }

            foreach (Vector2Int p in pattern.mustBeEmptySpaces) {
                checkSpace.x = start.x + p.x;
                checkSpace.y = start.y + p.y;

                // emptyBelow is false on row 0, so a bottom-row cell counts as playable now.
                if(!contains (checkSpace.x, checkSpace.y, -1) || emptyBelow(checkSpace.x, checkSpace.y)){
                    return false;
                }
            }

            foreach (Vector2Int p in pattern.mustBeEmptySpaceOverSpaces) {
                checkSpace.x = start.x + p.x;
                checkSpace.y = start.y + p.y;

                if(!contains (checkSpace.x, checkSpace.y, -1) || !emptyBelow(checkSpace.x, checkSpace.y)){
                    return false;
                }
            }

            return found;
        }

        /// <summary>
        /// True only when the cell below, (x, y - 1), is empty. Columns outside 0 to 6 and rows
        /// outside 1 to 7 give false, so row 0 never reports an empty cell below.
        /// </summary>
        public bool emptyBelow(int x, int y){
            if(x > 6 || x < 0 || y > 7 || y < 1)
                return false;
            return m_boardSpaces [x, y - 1].playerNumber == -1;
        }

        /// <summary>
        /// Cells outside columns and rows 0 to 6 return false for every playerNumber, including -1,
        /// so patterns that run off that area never match.
        /// </summary>
        public bool contains(int x, int y, int playerNumber){
            if(x > 6 || x < 0 || y > 6 || y < 0)
                return false;
            return m_boardSpaces [x, y].playerNumber == playerNumber;
        }
    }
}
