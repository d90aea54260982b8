/*
 * Plays a whole game between two AI opponents on an off-screen board, with no animation. PlayGame
 * takes both players by index from the roster and marks their brains AI-only for the game. It
 * resets the board and chains DoAIMove calls, and each call writes a move straight into the
 * board's playerNumber grid and checks again for a winner. gameMoves counts completed rounds, one
 * per pair of moves, and RandomChance reads it.
 */
using UnityEngine;

namespace Connect4 {
    public class AIOnlyGameManager : GameManagerBase {

        public static AIOnlyGameManager instance;

        AIOpponent[] currentPlayers = new AIOpponent[2];

        public CounterBoard gameBoard;

        [HideInInspector]
        public GameStatus winner;

        [SerializeField]
        AIOpponent[] allAIPlayers;


        int gameMoves;
        bool doingMoves;

        void Awake() {
            // Moved far away so this board stays out of view of the playing board.
            transform.position = new Vector3(-1000, -1000, 0);
            instance = this;

            gameBoard = transform.FindAnyChild<CounterBoard>("AiOnlyBoard");
            winner = GameStatus.noWinner;
        }

        public GameStatus PlayGame(int player0Index, int player1Index) {
            PlayerType firstPlayerType = PlayerType.human;
            PlayerType followingPlayerIndex = PlayerType.computer;

            // Indices refer to the roster, which SetAiPlayers can replace.
            currentPlayers[0] = allAIPlayers[player0Index];
            currentPlayers[1] = allAIPlayers[player1Index];
            currentPlayers[0].brain.AiOnly = true;
            currentPlayers[1].brain.AiOnly = true;

            startingPlayerType = firstPlayerType;
            gameMoves = 0;

            gameBoard.ResetBoard();
            winner = GameStatus.noWinner;

            while (winner == GameStatus.noWinner) {
                if (winner == GameStatus.noWinner) {
                    DoAIMove((int)firstPlayerType, () => {
                        DoAIMove((int)followingPlayerIndex, () => {
                            gameMoves++;
                        });
                    });
                }
            }

            currentPlayers[0].brain.AiOnly = false;
            currentPlayers[1].brain.AiOnly = false;

            return winner;
        }

        void DoAIMove(int playerIndex, System.Action callback) {
            // Once the game is decided, the move is skipped but the callback still runs, so a
            // chained second move finishes without playing.
            if (winner != GameStatus.noWinner) {
                callback();
                return;
            }

            currentPlayers[playerIndex].GetMoveFast(gameBoard, (space) => {
                Vector2 lowestCounterPosition = gameBoard.GetLowestCounterPosition(space.x);
                // Sets the owner directly instead of calling DropCounter, so no animation, sound
                // or undo entry happens.
                gameBoard.m_BoardSpaces[space.x, (int)lowestCounterPosition.y].playerNumber = playerIndex;

                winner = gameBoard.CheckWinner();

                callback();
            });
        }

        public void SetAiPlayers(AIOpponent[] aiPlayers) {
            allAIPlayers = aiPlayers;
        }

        /// <summary>
        /// Always true during the first two rounds. After that it is true with probability (100 -
        /// value)%, since Random.Range(0, 100) gives 0 to 99; for example, value 30 passes 70 of
        /// 100 outcomes.
        /// </summary>
        public override bool RandomChance(int value) {
            if (instance.gameMoves < 2)
                return true;
            else
                return Random.Range(0, 100) >= value;
        }
	}
}
