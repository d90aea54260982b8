/*
 * Keeps a grid of Counter objects that is both the visible board and the game state, where
 * playerNumber -1 means empty. DropCounter claims the lowest empty space that
 * GetLowestCounterPosition finds, then animates a separate tween counter into it. CheckWinner
 * scans for four in a row and stores the line in winningLine, which FlashLine animates until
 * StopFlashLine stops it. GetBoardCopy mirrors the board into static off-screen counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Connect4 {
    public class CounterBoard : MonoBehaviour {
        SinglePlayerGameManager gameManager {
            get {
                return SinglePlayerGameManager.instance;
            }
        }

        public int width = 7;
        public int height = 7;

        /// <summary>
        /// Indexed [column, row]; row 0 fills first, because searches start there.
        /// </summary>
        public Counter[,] m_BoardSpaces;

        /// <summary>
        /// Written only when a check succeeds, so it holds the last line found.
        /// </summary>
        [HideInInspector]
        public Vector2Int[] winningLine = new Vector2Int[4];

        private const float DROP_SPEED = 0.75f;

        [SerializeField]
        IQueryable<Vector2Int> bestSpaces;

        [SerializeField]
        Counter counterPrefab;
        Transform counterHolder;
        CounterLayoutGrid layoutGrid;
        TweenCounter tweenCounter;
        float dropStartPos;

        public Sprite computerCounter;
        public Sprite humanCounter;

        Coroutine flashLineCoroutine;

        /// <summary>
        /// Shared by all boards, so each GetBoardCopy call overwrites the previous copy.
        /// </summary>
        public static Counter[,] spacesCopy;
        static Transform spacesCopyCounterHolder;

        SpriteRenderer yourMove;
        SpriteRenderer opponentMove;

        /// <summary>
        /// The grid is sized here, so changing width or height afterwards does not resize it. Each
        /// counter gets its coordinates and this board, which clicks and line checks use.
        /// </summary>
        void Awake() {
            counterHolder = transform.FindChild("Counters");
            tweenCounter = transform.GetComponentInChildren<TweenCounter>();
            dropStartPos = tweenCounter.transform.position.y;
            layoutGrid = GetComponent<CounterLayoutGrid>();

            m_BoardSpaces = new Counter[width, height];

            yourMove = transform.FindAnyChild<SpriteRenderer>("YourMove");
            opponentMove = transform.FindAnyChild<SpriteRenderer>("OpponentMove");
            hideWhoseMove();

            for (int i = 0; i < width; i++) {
                for (int j = 0; j < height; j++) {
                    Counter counter = Instantiate(counterPrefab);
                    counter.transform.SetParent(counterHolder, false);
                    counter.transform.localPosition = layoutGrid.GetPosition(i, j);
                    counter.arrayPosition = new Vector2Int(i, j);
                    counter.gameBoard = this;
                    m_BoardSpaces[i, j] = counter;
                }
            }
        }

        /// <summary>
        /// A failed load leaves the assigned sprite in place.
        /// </summary>
        void Start() {
            ImageManager.LoadImageNoCache("playerCounter.png", spr => {
                if (spr != null)
                    humanCounter = spr;
            });

            ImageManager.LoadImageNoCache("aiCounter.png", spr => {
                if (spr != null)
                    computerCounter = spr;
            });
        }

        public void ShowPlayerNumbers() {
            for (int i = 0; i < width; i++) {
                for (int j = 0; j < height; j++) {
                    Counter counter = m_BoardSpaces[i, j];
                    counter.SetDebugText(counter.playerNumber.ToString());
                }
            }
        }

        /// <summary>
        /// Returns the first empty space from row 0 upward, or (-1, -1) if the column is full. For
        /// example, with rows 0 and 1 filled in column 3 it returns (3, 2).
        /// </summary>
        public Vector2 GetLowestCounterPosition(int column) {
            for (int i = 0; i < height; i++) {
                if (m_BoardSpaces[column, i].playerNumber == -1)
                    return new Vector2(column, i);
            }

            return new Vector2(-1, -1);
        }

        /// <summary>
        /// The column must have room, as HumanCanDrop checks; a full column gives row -1. The
        /// callback runs after the counter lands.
        /// </summary>
        public void DropCounter(int column, PlayerType playerType, System.Action callback) {
            StartCoroutine(_DropCounter(column, playerType, callback));
        }

        IEnumerator _DropCounter(int column, PlayerType playerType, System.Action callback) {
            // The undo entry is added before the space is claimed.
            if(gameManager.playerType == PlayerType.human)
                UndoSystem.Add();

            Sprite counterSprite = playerType == PlayerType.computer ? computerCounter : humanCounter;
            Vector2 pos = GetLowestCounterPosition(column);
            Counter counter = m_BoardSpaces[column, (int)pos.y];
            // The space is claimed before the animation starts, so the state already shows the
            // move while the real counter stays hidden.
            counter.playerNumber = (int)playerType;

            tweenCounter.isEnabled = true;
            tweenCounter.SetSprite(counterSprite);
            tweenCounter.transform.position = new Vector2(counter.transform.position.x, dropStartPos);

            SoundManager.instance.playSoundEffect("DropCounter", SoundManager.Mixer.SFX);
            yield return Yield.GetWaitForSeconds(0.25f);

			// The wait matches the tween length, so the real counter appears just as the tween
			// counter arrives.
			Go.addTween(new GoTween(tweenCounter.transform, DROP_SPEED, new GoTweenConfig().position(counter.transform.position).setEaseType(GoEaseType.BounceOut)));
            yield return Yield.GetWaitForSeconds(DROP_SPEED);

            tweenCounter.isEnabled = false;
            counter.isEnabled = true;
            counter.SetSprite(counterSprite);

            SoundManager.instance.playSoundEffect("Pop", SoundManager.Mixer.SFX);

            ShowPlayerNumbers();
            if (callback != null)
                callback();
        }

        public bool HumanCanDrop(int column) {
            return GetLowestCounterPosition(column).x >= 0;
        }

        /// <summary>
        /// Gives one entry per column that is not full, at its lowest empty row; the break stops at
        /// that row. This local list hides the field of the same name.
        /// </summary>
        public List<Vector2Int> FindAvailableSpaces() {
            List<Vector2Int> bestSpaces = new List<Vector2Int>();
            for (int i = 0; i < width; i++) {
                for (int j = 0; j < height; j++) {
                    Counter counter = m_BoardSpaces[i, j];
                    if (counter.playerNumber == -1) {
                        bestSpaces.Add(new Vector2Int(i, j));
                        break;
                    }
                }
            }
            return bestSpaces;
        }

        /// <summary>
        /// Every space is tried as the start of a line. The result is the first winner's player
        /// number; otherwise it is -1 while any space is empty, or 2 once the board is full.
        /// </summary>
        public GameStatus CheckWinner() {
            for (int x = 0; x < width; x++) {
                for (int y = 0; y < height; y++) {
                    Counter counter = m_BoardSpaces[x, y];
                    // An empty start never wins, because an empty or other-owned neighbour fails
                    // the check.
                    if (Check4InARow(x, y, counter.playerNumber)) {
                        return (GameStatus)counter.playerNumber;
                    }
                }
            }

            return (GameStatus)(HasSpaces() ? -1 : 2);
        }

        /// <summary>
        /// Only directions pointing away from the start are tried; the opposite ends are covered
        /// when the scan starts from the line's other end.
        /// </summary>
        public bool Check4InARow(int column, int row, int playerNumber) {
            return Check4InARow(playerNumber, column, row, 1, 0) || // horizontal
                    Check4InARow(playerNumber, column, row, 1, 1) || // /
                    Check4InARow(playerNumber, column, row, 1, -1) || // \
                    Check4InARow(playerNumber, column, row, 0, 1); // |
        }

        /// <summary>
        /// Steps three times by (xInc, yInc), and each space it reaches must be on the board and
        /// owned by playerNum. For example, from (0, 0) with (1, 1) it checks (1, 1), (2, 2) and
        /// (3, 3). The start space itself is not compared.
        /// </summary>
        bool Check4InARow(int playerNum, int x, int y, int xInc, int yInc) {
            Vector2Int[] possibleWinLine = new Vector2Int[4];
            for (int i = 1; i < 4; i++) {
                possibleWinLine[i - 1] = m_BoardSpaces[x, y].arrayPosition;
                x += xInc;
                y += yInc;

                if (x < 0 || x >= width || y >= height || y < 0) {
                    return false;
                }

                if (m_BoardSpaces[x, y].playerNumber == -1 || m_BoardSpaces[x, y].playerNumber != playerNum) {
                    return false;
                }
            }

            possibleWinLine[3] = m_BoardSpaces[x, y].arrayPosition;
            // winningLine changes only on success, so a failed check keeps the earlier line.
            possibleWinLine.CopyTo(winningLine, 0);

            return true;
        }

        public void FlashLine(GameStatus winner) {
            if (winner != GameStatus.humanWin && winner != GameStatus.computerWin)
                return;

            // The coroutine is kept so StopFlashLine can end it.
            flashLineCoroutine = StartCoroutine(_FlashLine((int)winner));
        }

        IEnumerator _FlashLine(int playerType) {
            // Swaps 0 and 1 for the puff colour: winner 0 gets 1 (yellow) and winner 1 gets 0
            // (cyan).
            int playerNumber = (int)Mathf.Repeat(playerType + 1, 2);
            foreach (Vector2Int v in winningLine) {
                m_BoardSpaces[v.x, v.y].PlayPuff(playerNumber);
            }

            // Runs until stopped; every second the line fades for half a second, then turns white
            // again and puffs.
            while (true) {
                yield return Yield.GetWaitForSeconds(0.5f);

                foreach (Vector2Int v in winningLine) {
                    m_BoardSpaces[v.x, v.y].SetColour(new Color(1, 1, 1, 0.25f));
                }

                yield return Yield.GetWaitForSeconds(0.5f);

                foreach (Vector2Int v in winningLine) {
                    m_BoardSpaces[v.x, v.y].SetColour(Color.white);
                    m_BoardSpaces[v.x, v.y].PlayPuff(playerNumber);
                }
            }
        }

        public void ResetBoard() {
            for (int x = 0; x < width; x++) {
                for (int y = height - 1; y >= 0; y--) {
                    Counter counter = m_BoardSpaces[x, y];
                    counter.playerNumber = -1;
                    counter.isEnabled = false;
                    counter.SetColour(Color.white);
                }
            }
            // The undo history is cleared together with the board.
            ShowPlayerNumbers();
            UndoSystem.Clear();
        }

        /// <summary>
        /// When a flash is stopped, the line's colour is restored, since it may have stopped
        /// mid-fade.
        /// </summary>
        public void StopFlashLine() {
            if (flashLineCoroutine != null) {
                StopCoroutine(flashLineCoroutine);
                flashLineCoroutine = null;

                foreach (Vector2Int v in winningLine) {
                    m_BoardSpaces[v.x, v.y].SetColour(Color.white);
                }
            }
        }

        public bool HasSpaces() {
            for (int i = 0; i < width; i++) {
                for (int j = 0; j < height; j++) {
                    Counter counter = m_BoardSpaces[i, j];
                    if (counter.playerNumber == -1)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shows exactly one of the two indicators and gives both of them a punch tween;
        /// opponentMove must exist whenever yourMove does.
        /// </summary>
        public void ShowWhoseMove(PlayerType whoseMove) {
            const int SCALE_AMOUNT = 2;
            if (yourMove == null)
                return;

            yourMove.enabled = whoseMove == PlayerType.human;
            opponentMove.enabled = !yourMove.enabled;

            Go.addTween(new GoTween(yourMove.transform, 0.5f, new GoTweenConfig().scale(SCALE_AMOUNT).setEaseType(GoEaseType.ElasticPunch)));
            Go.addTween(new GoTween(opponentMove.transform, 0.5f, new GoTweenConfig().scale(SCALE_AMOUNT).setEaseType(GoEaseType.ElasticPunch)));
        }

        public void hideWhoseMove() {
            if (yourMove == null)
                return;

            yourMove.enabled = false;
            opponentMove.enabled = false;
        }

        /// <summary>
        /// Off-screen copies are made on first use and kept across scene loads. The array takes the
        /// first caller's dimensions and the same array is always returned.
        /// </summary>
        public Counter[,] GetBoardCopy() {
            if (spacesCopy == null)
                spacesCopy = new Counter[width, height];

            if (spacesCopyCounterHolder == null) {
                spacesCopyCounterHolder = new GameObject("SpacesCopyCounterHolder").transform;
                spacesCopyCounterHolder.position = new Vector3(-2000, -2000, -2000);
                DontDestroyOnLoad(spacesCopyCounterHolder);
            }

            for (int i = 0; i < width; i++) {
                for (int j = 0; j < height; j++) {
                    if (spacesCopy[i, j] == null) {
                        spacesCopy[i, j] = Instantiate(m_BoardSpaces[i, j]);
                        spacesCopy[i, j].transform.SetParent(spacesCopyCounterHolder, false);
                    }

                    m_BoardSpaces[i, j].CopyTo(spacesCopy[i, j]);
                }
            }

            return spacesCopy;
        }
    }
}
