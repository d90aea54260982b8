/*
 * Drives a computer opponent: it asks an AIBrain for the best cells, plays one of them, and keeps
 * win, draw and loss counts for this opponent per game mode and difficulty. Counts are exchanged
 * with GameSparks log events and cached in the static opponentsData. LoadOpponentsHistory fills
 * that cache for all opponents, LoadHistory reads this opponent's entry, and SaveHistory's
 * callback updates it. LoadOpponentsHistory must finish before LoadHistory can find saved counts.
 */
using System.Collections;
using UnityEngine;
using System;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace Connect4 {
    public class AIOpponent : MonoBehaviour {

        [HideInInspector] public WinInfo winInfo = new WinInfo ();

        public class WinInfo {
            public string GameModeName;
            public int diffculty;
            public int wins;
            public int draws;
            public int losses;
        } 

        GameMode gameMode {
            get{
                return SinglePlayerGameManager.instance.gameMode;
            }
        }

        string gameName {
            get {
                return gameMode.GetType ().Name;
            }
        }

        public int gameModeDifficulty {
            get {
                return gameMode.difficulty;
            }
        }

        /// <summary>
        /// Key for this opponent's record; for example, an object named Robot in a game mode of
        /// type Classic at difficulty 2 gives Robot_Classic_difficulty_2.
        /// </summary>
        string objectSaveName {
            get {
                return this.name + "_" + gameName + "_difficulty_" + gameModeDifficulty.ToString () ;
            }
        }
    
        public AIBrain brain;

        public Sprite avatar;

        /// <summary>
        /// Each value is twice the delay in seconds before _GetMove answers: VerySlow waits 5 / 2 =
        /// 2.5 s, VeryFast 0.5 s.
        /// </summary>
        public enum ThinkingSpeed {
            VerySlow = 5,
            Slow = 4,
            Medium = 3,
            Fast = 2,
            VeryFast = 1
        }
        public ThinkingSpeed thinkingSpeed;

        public int difficultyRank;

        /// <summary>
        /// Shared by all opponents and starts empty, so LoadHistory finds no records until
        /// LoadOpponentsHistory succeeds.
        /// </summary>
        static GSRequestData opponentsData = new GSRequestData();
        /// <summary>
        /// Loads the opponents history.
        /// </summary>
        public static void LoadOpponentsHistory(Action callback){
            // Without an available, authenticated GameSparks session, the callback runs at once
            // and the cache stays as it was.
            if(!GS.Available || !GS.Authenticated){
                callback.Invoke();
                return;
            }

            new LogEventRequest ()
            .SetEventKey ("OPPONENT_HISTORY_QUERY")
            .SetEventAttribute ("OPPONENT_NAME", "")
            .Send ((response) => {
                if (!response.HasErrors) {
                    Debug.Log(response.ScriptData.JSON);
                    // Only the first entry of the returned data list is cached, and the callback
                    // below runs whether or not the request succeeded.
                    if(response.ScriptData.GetGSDataList("data").Count > 0){
                        opponentsData = new GSRequestData (response.ScriptData.GetGSDataList ("data")[0]);
                    }
                }
                callback.Invoke();
            });
        }

        /// <summary>
        /// Always starts from a fresh WinInfo, so an opponent with no saved record gets zero
        /// counts.
        /// </summary>
        public void LoadHistory() {
            if(opponentsData == null)
                return;

            var saveName = objectSaveName;

            GSData data = opponentsData.GetGSData(saveName);
            winInfo = new WinInfo ();
            if (data != null) {

                Debug.Log (data.JSON);

                winInfo.wins = (int)data.GetInt ("wins");
                winInfo.draws = (int)data.GetInt ("draws");
                winInfo.losses = (int)data.GetInt ("losses");
            } 
        }

        public void SaveHistory() {
            new LogEventRequest ()
            .SetEventKey ("SAVE_OPPONENT_HISTORY")
                .SetEventAttribute ("OPPONENT_NAME", objectSaveName)
                .SetEventAttribute ("WINS", winInfo.wins)
                .SetEventAttribute ("DRAWS", winInfo.draws)
                .SetEventAttribute ("LOSSES", winInfo.losses)
                .Send ((response) => {
                    if (!response.HasErrors) {
                        Debug.Log(response.ScriptData.JSON);
                    }

                // This runs even when the request failed. The cached record is written every
                // time, so it keeps the latest totals.
                var saveName = objectSaveName;
                        GSRequestData newSaveData = new GSRequestData ();
                        newSaveData.AddNumber ("wins", winInfo.wins);
                        newSaveData.AddNumber ("draws", winInfo.draws);
                        newSaveData.AddNumber ("losses", winInfo.losses);

                        opponentsData.AddObject (saveName, newSaveData);

                        Debug.Log ("inserted - " + opponentsData.JSON);
                });
        }

        /// <summary>
        /// humanWin counts as a win, computerWin and timeup as losses, and draw as a draw; any
        /// other status changes nothing but still triggers a save.
        /// </summary>
        public void UpdateHistory(GameStatus winner) {
            switch (winner) {
                case GameStatus.humanWin:
                    winInfo.wins++;
                    break;
                case GameStatus.computerWin:
                case GameStatus.timeup:
                    winInfo.losses++;
                    break;
                case GameStatus.draw:
                    winInfo.draws++;
                    break; 
            }

            SaveHistory ();
        }


        /// <summary>
        /// The move is computed at once but delivered after the thinking delay; the thought bubble
        /// shows during that time and hides after the callback runs.
        /// </summary>
        public void GetMove(CounterBoard gameBoard, Action<Vector2Int>callback){

            GameHUD.ShowOpponentThoughtBubble(true);

            StartCoroutine(_GetMove(gameBoard, callback));
        }

        public void GetMoveFast(CounterBoard gameBoard, Action<Vector2Int>callback){

            var spaces = brain.GetBestMoves (gameBoard);

            // While cell (3, 0) is empty (playerNumber below 0), the move is always (3, 0);
            // otherwise it is a uniform random pick among the brain's tied best cells. The brain
            // runs in both cases.
            var space = gameBoard.m_BoardSpaces [3, 0].playerNumber >= 0 ? spaces [UnityEngine.Random.Range (0, spaces.Count)] : new Vector2Int (3, 0);

            callback.Invoke(space);
        }

        IEnumerator _GetMove(CounterBoard gameBoard, Action<Vector2Int> callback){
            var spaces = brain.GetBestMoves (gameBoard);

            var space = gameBoard.m_BoardSpaces [3, 0].playerNumber >= 0 ? spaces [UnityEngine.Random.Range (0, spaces.Count)] : new Vector2Int (3, 0);

            // Dividing by 2f keeps the fraction, so Slow (4) waits 2 seconds and Medium (3) waits
            // 1.5.
            yield return Yield.GetWaitForSeconds((int)thinkingSpeed / 2f);

            callback.Invoke(space);

            GameHUD.ShowOpponentThoughtBubble(false);
        }
    }
}
