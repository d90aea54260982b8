/*
 * One board space: its playerNumber is the game state, a SpriteRenderer shows the counter, and a
 * child particle system plays a puff. Clicking any space asks the single-player manager to drop a
 * counter into that space's column, but only while it waits for a human move and the column has
 * room.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

namespace Connect4 {
    public class Counter : MonoBehaviour, IPointerClickHandler {
        public CounterBoard gameBoard;

        [HideInInspector]
        public SpriteRenderer rend;
        public Vector2Int arrayPosition;
        [HideInInspector]
        public ParticleSystem puff;

        private TextMeshPro debugText;
        [SerializeField]
        bool _isEnabled;

        public int playerNumber = -1;

        // Use this for initialization
        void Awake() {
            debugText = GetComponentInChildren<TextMeshPro>();
            rend = GetComponent<SpriteRenderer>();
            puff = GetComponentInChildren<ParticleSystem>();

            // Must come after rend is fetched, because the isEnabled setter writes to it; spaces
            // start hidden.
            isEnabled = false;
        }

        void Start() {

        }

        public void PlayPuff(int playerNumber) {
            var main = puff.main;
            // Player 1 gets a translucent yellow puff, and any other number gets cyan.
            main.startColor = playerNumber == 1 ? new Color(1, 1, 0, 0.25f) : new Color(0, 1, 1, 0.25f);
            puff.Play();
        }

        /// <summary>
        /// Hides or shows the renderer together with the stored flag.
        /// </summary>
        public bool isEnabled {
            set {
                rend.enabled = value;
                _isEnabled = value;
            }
            get {
                return _isEnabled;
            }
        }

        public void SetSprite(Sprite sprite) {
            rend.sprite = sprite;
        }

        public void SetColour(Color newColor) {
            rend.color = newColor;
        }

        public void SetDebugText(string text) {
            if (debugText != null)
                debugText.SetText(text);
        }

        /// <summary>
        /// Visibility is not copied; the target keeps its own isEnabled state.
        /// </summary>
        public void CopyTo(Counter counter) {
            counter.playerNumber = playerNumber;
            counter.gameBoard = gameBoard;
            counter.SetSprite(rend.sprite);
            counter.SetColour(rend.color);
            counter.arrayPosition = arrayPosition;
        }

        /// <summary>
        /// Clicking any space in a column drops into that column, not into the clicked space.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) {
            SinglePlayerGameManager gameManager = SinglePlayerGameManager.instance;
            if (gameManager.waitingForMove && gameManager.playerType == PlayerType.human) {
                if (gameBoard.HumanCanDrop(arrayPosition.x)) {
                    gameManager.DoHumanMove(arrayPosition.x);
                }
            }
        }
    }
}
