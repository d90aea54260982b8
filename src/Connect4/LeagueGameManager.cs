/*
 * Runs league play on top of the single-player game manager. When a scene other than the opening
 * menu loads, it loads the saved season from the GameSparks backend, or creates and saves a new
 * one. It then sets up this round's opponent and game mode and starts games through HUD dialogs.
 * After each game, ContinueWithNextGame scores and saves the result, may simulate and save the
 * round's AI-versus-AI fixtures, and then starts the next game, reloads the season for a new
 * round, or ends the season. The season, opponentData and startingPlayerType fields carry state
 * between these callbacks.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Connect4.LeagueManager;

namespace Connect4 {
    public class LeagueGameManager : SinglePlayerGameManager {
        /// <summary>
        /// Assigned in the inspector; StartNewGame gives it the current season before each game.
        /// </summary>
        [SerializeField]
        LeagueGameIntermissionDialog startGameDialog;

        Canvas gameHud;
        StartNewSeasonDialog startNewSeasonDialog;
        StartLeagueGameDialog startLeagueGameDialog;

        /// <summary>
        /// Null until the LeagueSeason.Load callback or CreateNewSeason fills it; most methods
        /// below read it without checking.
        /// </summary>
        private LeagueSeason season;
        /// <summary>
        /// Filled by SetGameParametersFromSeasonStatus; StartNewGame reads playerGoesFirst from it
        /// for the first game of a round.
        /// </summary>
        private OpponentIndexData opponentData;

        public LeagueSeason GetSeason() {
            return season;
        }

        /// <summary>
        /// Registers this object as the shared instance and caches the HUD canvas and dialogs by
        /// child name; the later season flow relies on these references.
        /// </summary>
        protected override void Awake() {
            instance = this;
            this.tag = "GameManager";
            gameHud = FindObjectOfType<GameHUD>().GetComponent<Canvas>();

            startNewSeasonDialog = gameHud.transform.FindAnyChild<StartNewSeasonDialog>("StartNewSeasonDialog");
            startLeagueGameDialog = gameHud.transform.FindAnyChild<StartLeagueGameDialog>("StartLeagueGameDialog");

            gameBoard = GameObject.Find("Board").GetComponent<CounterBoard>();

            winner = GameStatus.noWinner;
            // The history load is not awaited; its callback only logs.
            AIOpponent.LoadOpponentsHistory(()=> {
                Debug.Log("History loaded");
            });
            LoadUndoTokens();
        }

        /// <summary>
        /// Skips the menu scene; everything else runs inside the asynchronous season-load callback.
        /// </summary>
        protected override void OnLevelWasLoaded(int levelNum) {
            if (SceneManager.GetActiveScene().name == "Opening Menu") {
                return;
            }

            LeagueSeason.Load((LeagueSeason response) => {
                this.season = response;

                Fader.FadeIn(1.0f);
                gameHud.sortingOrder = 3;

                // A null response is treated as there being no saved season.
                if (season == null) {
                    // Create a new season

                    CreateNewSeason((result) => {
                        // Play only continues if the server accepted the new season; otherwise the
                        // connection-required dialog is shown and no game starts.
                        if (result) {
                            SetGameParametersFromSeasonStatus();
                        } else {
                            // No save for the new season!!

                            LeagueManager.ShowInternetConnectionRequiredDialog();
                        }
                    });

                } else {
                    // Continue with our ongoing season

                    SetGameParametersFromSeasonStatus();
                }
            });
        }

        /// <summary>
        /// Waits for the player to confirm the new-season dialog, builds the season from its
        /// choices, then saves it with SAVE_CURRENT_SEASON; callback gets true on a server response
        /// and false on an error response.
        /// </summary>
        private void CreateNewSeason(Action<bool> callback) {
            startNewSeasonDialog.ShowDialog(() => {
                season = new LeagueSeason(startNewSeasonDialog);

                GSRequestData gSRequestData = new GSRequestData();
                gSRequestData.AddDate("dateStarted", season.dateStarted);
                gSRequestData.AddNumber("league", season.league);
                gSRequestData.AddNumber("round", season.currentRound);
                gSRequestData.AddNumber("difficulty", season.difficulty);
                gSRequestData.AddString("gameMode", season.gameMode.GetDisplayName());
                gSRequestData.AddNumber("gamesPerRound", season.gamesPerRound);
                gSRequestData.AddNumber("currentGameNumber", season.currentGameNumber);
                // Sent as -1 rather than a PlayerType value.
                gSRequestData.AddNumber("startingPlayerType", -1);

                new LogEventRequest()
                .SetEventKey("SAVE_CURRENT_SEASON")
                .SetEventAttribute("DATA", gSRequestData)
                .Send((response) => {
                    callback.Invoke(true);
                    Debug.Log("New season data saved okay.");
                }, (errResponse) => {
                    callback.Invoke(false);
                    Debug.Log("Error saving new season data!");
                });
            });
        }

        /// <summary>
        /// Builds the fixture list for the season's league, then takes this round's opponent index
        /// and the season's game mode before reading and displaying the opponent. Declining the
        /// start dialog fades back to the opening menu.
        /// </summary>
        void SetGameParametersFromSeasonStatus() {
            LeagueManager.instance.gameObject.SetActive(true);

            LeagueManager.instance.CreateSeasonFixtureList(season.league, season.gamesPerRound);

            opponents = LeagueManager.instance.GetSeasonPlayers();
            opponentData = LeagueManager.instance.GetThisRoundOpponentIndex(season.currentRound);
            opponentIndex = opponentData.opponentIndex;
            gameMode = season.gameMode;

            gameInfo.aiOpponent = opponent;
            opponent.LoadHistory();
            GameHUD.DisplayOpponentDetails(opponent);

            startLeagueGameDialog.ShowDialog(opponent, season, (result) => {
                if (result) {
                    StartNewGame();
                } else {
                    Fader.FadeOut(1.0f, () => {
                        SceneManager.LoadScene("Opening Menu");
                    });
                }
            });
        }

        /// <summary>
        /// The setup below runs only when the player closes the start-game dialog, so board, info
        /// and game-mode resets happen together just before play.
        /// </summary>
        public override void StartNewGame() {
            startGameDialog.season = season;

            GameHUD.SetStartGameDialog(startGameDialog);
            GameHUD.ShowStartGameDialog(delegate {
                gameHud.sortingOrder = 0;
                AnalyticsManager.SendGameStartedEvent(gameMode, opponent);
                gameBoard.ResetBoard();
                gameInfo.Reset();
                winner = GameStatus.noWinner;
                waitingForMove = true;
                GameHUD.SetMovesText(gameInfo.humanMovesMade);
                gameMode.Reset();
                enabled = true;

                // Game 1 of a round uses the fixture's playerGoesFirst; later games alternate
                // starters. For example, if the human started game 1, ContinueWithNextGame stores
                // human as the last starter, so the computer starts game 2.
                if (season.currentGameNumber == 1) {
                    playerType = opponentData.playerGoesFirst ? PlayerType.human : PlayerType.computer;
                } else {
                    playerType = season.startingPlayerTypeLastGame == PlayerType.human ? PlayerType.computer : PlayerType.human;
                }
                // Kept for scoring in SaveSeasonGameResult and for the next game's alternation.
                startingPlayerType = playerType;

                gameBoard.ShowWhoseMove(playerType);
            });
        }

        /// <summary>
        /// Without authentication the result cannot be saved, so the game is abandoned and the
        /// player returns to the menu.
        /// </summary>
        protected override void ContinueWithNextGame() {
            if (!GS.Authenticated) {
                gameHud.sortingOrder = 3;
                MessageBoxNew.instance.Show("\n<sprite=\"cross\" index=0>\n\nInternet connection was lost. Unable to save league game result.", MessageBoxNew.Options.button_okay, (DialogResult) => {
                    Fader.FadeOut(1.0f, () => {
                        SceneManager.LoadScene("Opening Menu");
                    });
                });
                return;
            }

            // Order: save the result (and any AI round), then show an ad, then choose what comes
            // next.
            SaveSeasonGameResult(() => {
                AdManager.ShowInterstitialAd((adResult) => {
                    if (season.currentRound >= LeagueManager.instance.GetRoundsCount()) {
                        // End of season - run end of season summary/certificate dialog before leaving

                        GSRequestData gSRequestData = new GSRequestData();
                        // The dateEnded update is not awaited; its responses are only logged while
                        // the end-of-season dialog opens straight away.
                        gSRequestData.AddDate("dateEnded", DateTime.Today);
                        new LogEventRequest_UPDATE_SEASON_FIELD_VALUE().Set_VALUE(gSRequestData).Send((response) => {
                            Debug.LogWarning(response.JSONString);
                        }, (errResponse) => {
                            Debug.LogWarning(errResponse.JSONString);
                        });

                        // Passes this manager to the end-of-season dialog and returns to the menu
                        // when it closes.
                        EndOfSeasonDialog.instance.Show(this, () => {
                            Fader.FadeOut(1.0f, () => {
                                SceneManager.LoadScene("Opening Menu");
                            });
                        });

                        return;
                    }

                    // Get season updated values and reset opponent player as NPC now has the updated data.
                    if (season.currentGameNumber == 1) {
                        // A game number of 1 here is handled as a new round, so the season is
                        // reloaded from the server and the round's opponent is set up again.
                        LeagueSeason.Load((LeagueSeason response) => {
                            this.season = response;
                            SetGameParametersFromSeasonStatus();
                        });
                    } else {
                        // Same round: remember who started so StartNewGame gives the other side
                        // the first move.
                        season.startingPlayerTypeLastGame = startingPlayerType;
                        StartNewGame();
                    }
                });
            });
        }

        /// <summary>
        /// Scores the finished game: a winner gets 5 points if it moved first and 6 if not, the
        /// loser 0; a draw gives 2 to the starter and 3 to the other side. For example, computer
        /// starts and human wins gives player 6, AI 0; a draw with the human starting gives player
        /// 2, AI 3. Any other winner value leaves both at 0.
        /// </summary>
        private void SaveSeasonGameResult(Action callback) {

            int playerPoints = 0;
            int aiPoints = 0;

            switch (winner) {
                case GameStatus.humanWin:
                    playerPoints = startingPlayerType == PlayerType.human ? 5 : 6;
                    aiPoints = 0;
                    break;
                case GameStatus.computerWin:
                    playerPoints = 0;
                    aiPoints = startingPlayerType == PlayerType.computer ? 5 : 6;
                    break;
                // Time-up is scored exactly like a computer win.
                case GameStatus.timeup: // treat timeout as an AI win
                    playerPoints = 0;
                    aiPoints = startingPlayerType == PlayerType.computer ? 5 : 6;
                    break;
                case GameStatus.draw:
                    playerPoints = startingPlayerType == PlayerType.human ? 2 : 3;
                    aiPoints = startingPlayerType == PlayerType.computer ? 2 : 3;
                    break;
            }

            GSRequestData gSRequestData = new GSRequestData();
            gSRequestData.AddDate("datePlayed", DateTime.Now);
            gSRequestData.AddString("opponent", opponent.name);
            gSRequestData.AddNumber("playerScore", playerPoints);
            gSRequestData.AddNumber("aiScore", aiPoints);

            // Season totals are updated locally before the server save and whatever its outcome.
            season.AddPoints("Player", playerPoints);
            season.AddPoints(opponent.name, aiPoints);

            // Fire-and-forget: the response is ignored and no error handler is given.
            new LogEventRequest_UPDATE_STARTING_PLAYERTYPE()
            .Set_VALUE((int)startingPlayerType)
            .Send((response) => {
            });

            new LogEventRequest_SAVE_SEASON_GAME_RESULT()
            .Set_ROUND(season.currentRound)
            .Set_GAME(season.currentGameNumber)
            .Set_RESULT_DATA(gSRequestData)
            .Send((response) => {

                // When IncrementGameNumberAndSave returns true, the round's AI fixtures are played
                // and saved before continuing.
                if (season.IncrementGameNumberAndSave()) {

                    DoSeasonAIGames(() => {
                        callback.Invoke();
                    });

                } else {
                    callback.Invoke();
                }

            }, (errResponse) => {
                // The callback runs even when the save fails, so play still moves on.
                callback.Invoke();
            });
        }

        /// <summary>
        /// Plays the fixtures at index currentRound - 1 and saves them under that round. Results
        /// are keyed "Fixture n" / "Game g"; null results are skipped but keep their index, so
        /// gameResults [a, null, c] yields keys "Game 0" and "Game 2".
        /// </summary>
        private void DoSeasonAIGames(Action callback) {
            LeagueManager.instance.PlayFixtures(season.currentRound - 1, (fixtures) => {

                GSRequestData gSRequestData = new GSRequestData();

                for (int fixture = 0; fixture < fixtures.Count; fixture++) {
                    var item = fixtures[fixture];
                    GSRequestData dataFixture = new GSRequestData();

                    for (int g = 0; g < item.gameResults.Length; g++) {
                        var game = item.gameResults[g];
                        if (game == null) {
                            continue;
                        }

                        GSRequestData dataGame = new GSRequestData();
                        dataGame.AddString("player0", game.player0);
                        dataGame.AddNumber("player0Points", game.player0Points);
                        dataGame.AddString("player1", game.player1);
                        dataGame.AddNumber("player1Points", game.player1Points);

                        dataFixture.AddObject("Game " + g.ToString(), dataGame);
                    }

                    gSRequestData.AddObject("Fixture " + fixture.ToString(), dataFixture);
                }

                new LogEventRequest_SAVE_SEASON_ROUND_AI_RESULTS()
                .Set_ROUND(season.currentRound - 1)
                .Set_RESULTS(gSRequestData)
                .Send((response) => {
                    // The league table is shown only when the save succeeds; on failure the flow
                    // continues without it.
                    LeagueTableDialog.instance.Show(GameObject.Find("GameHUD").GetComponent<Canvas>(), () => {
                        callback.Invoke();
                    });
                }, (errResponse) => {
                    Debug.Log("AI Results failed to save");

                    callback.Invoke();
                });
            });
        }
    }
}
