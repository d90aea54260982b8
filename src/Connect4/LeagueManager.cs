/*
 * Builds and runs a Connect 4 league season. A singleton picks one of three AI opponent rosters
 * and generates a double round-robin in which the human takes the index one past the last AI. A
 * coroutine then simulates the AI-versus-AI fixtures of a round, filling each fixture's game
 * results and reporting progress. The nested LeagueSeason holds the human's season state: it loads
 * that state from GameSparks cloud data, rebuilds the league table from stored per-round results,
 * and pushes game and round counters back to the server. CreateSeasonFixtureList must run before
 * the round, opponent and fixture queries, because they read the rounds and seasonPlayers it sets.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace Connect4 {
	public class LeagueManager : MonoBehaviour {
		
		/// <summary>
		/// Set by the first instance to wake; any later copy destroys its own GameObject in Awake.
		/// </summary>
		public static LeagueManager instance;

		/// <summary>
		/// Found among the children, including inactive ones, when a fixture list is created;
		/// PlayGame uses it to simulate each AI-only game.
		/// </summary>
		AIOnlyGameManager gameManager;

		enum LeagueNames { Bronze, Silver, Gold }
		enum DifficultyNames { Easy, Medium, Hard }

		/// <summary>
		/// Roster of the current league, chosen by CreateSeasonFixtureList; its length doubles as
		/// the human player's index in fixtures.
		/// </summary>
		[SerializeField] AIOpponent[] seasonPlayers;
		/// <summary>
		/// Rebuilt in Awake from the three rosters below, in the order league3, league2, league1,
		/// so league number 0 selects league3Players.
		/// </summary>
		[SerializeField] AIOpponent[][] leagues;
		[SerializeField] AIOpponent[] league3Players, league2Players, league1Players;

		/// <summary>
		/// Every round of the season: the first half are the generated round-robin rounds, the
		/// second half the same pairings with sides swapped.
		/// </summary>
		[SerializeField] List<FixtureList>	rounds;

		/// <summary>
		/// Indices 0 to seasonPlayers.Length inclusive; the last one stands for the human.
		/// </summary>
		public int[] playerIndices;
		/// <summary>
		/// Working copy of playerIndices, rotated between rounds by the circle method; position 0
		/// never moves.
		/// </summary>
		public List<int> roundRobinList;

		/// <summary>
		/// progStep is the share of one simulated game in the progress dialog, so progress
		/// approaches 1 after the last AI-only game of a round.
		/// </summary>
		float progress, progStep;

		/// <summary>
		/// Keeps one instance alive; a duplicate is destroyed at once so it never replaces the
		/// static reference.
		/// </summary>
		void Awake() {
			if(instance != null) {
				DestroyImmediate(gameObject);
				return;
			}

			instance = this;

			rounds = new List<FixtureList>();
			leagues = new AIOpponent[][] { league3Players, league2Players, league1Players };
		}

		void Start() {
			// The object stays inactive until PlayFixtures activates it, since coroutines can only
			// be started on an active GameObject.
			gameObject.SetActive(false);

			AndroidDebug.Clear();
		}

		public static void ShowInternetConnectionRequiredDialog() {
			MessageBoxNew.instance.Show("<sprite=\"cross\" index=0>\n\n\n\n\n\nUnable to contact server, check your internet connection and/or restart your device!",
										MessageBoxNew.Options.button_okay);
		}

		public static void ShowConfirmAbandonSeasonDialog(System.Action<DialogResult> callback) {
			MessageBoxNew.Options options = MessageBoxNew.Options.button_okay | MessageBoxNew.Options.button_cancel;
			MessageBoxNew.instance.Show("<size=200><font=\"Cartwheel SDF\" material=\"Cartwheel SDF Dialog Icon\">!\n</size></font>You will lose all progress from your current season, do you <size=42><i><b><color=\"red\">really</color></b></i></size>  want to continue?",
										options,
										(DialogResult result) => {
											callback?.Invoke(result);
										});
		}

		/// <summary>
		/// Sets up a season for one league: selects its roster, hands it to the AI-only game
		/// manager, then builds the index list and all fixtures. leagueNumber indexes the
		/// three-entry leagues array.
		/// </summary>
		public void CreateSeasonFixtureList(int leagueNumber, int numGamesPerRound) {
			seasonPlayers = leagues[leagueNumber];
			gameManager = GetComponentInChildren<AIOnlyGameManager>(true);
			gameManager.SetAiPlayers(seasonPlayers);

			CreatePlayerIndexList();
			CalculateFixtures(numGamesPerRound);
		}

		public struct OpponentIndexData
		{
			public int opponentIndex;
			public bool playerGoesFirst;
		}

		/// <summary>
		/// Finds the human's fixture in the given round by looking for the index equal to the
		/// roster length; the human plays first when listed as players[0]. Throws if no fixture in
		/// the round holds that index, as happens with an odd entry count when the human is the one
		/// left out.
		/// </summary>
		public OpponentIndexData GetThisRoundOpponentIndex(int round) {
			foreach(var fixture in rounds[round].fixtures) {
				if (fixture.players[0] == seasonPlayers.Length) {
					return new OpponentIndexData() { opponentIndex = fixture.players[1], playerGoesFirst = true };
				}
				else if (fixture.players[1] == seasonPlayers.Length) {
					return new OpponentIndexData() { opponentIndex = fixture.players[0], playerGoesFirst = false };
				}
			}

			throw new UnityEngine.UnityException("LeagueManager.Getopponent couldn't find opponent.");
		}

		public AIOpponent[] GetSeasonPlayers() {
			return seasonPlayers;
		}

		public AIOpponent GetSeasonPlayer(int index) {
			return seasonPlayers[index];
		}

		public int GetRoundsCount() {
			return rounds.Count;
		}

		/// <summary>
		/// Shows the progress dialog at zero and activates the object before starting the
		/// simulation; callback receives all of the round's fixtures, including the human's, once
		/// the AI-only games are filled in.
		/// </summary>
		public void PlayFixtures(int round, System.Action<List<Fixture>> callback) {
			GameHUD.instance.calculateAIResultsProgressDialog.ShowDialog();
			GameHUD.instance.calculateAIResultsProgressDialog.ShowProgress(0);
			gameObject.SetActive(true);
			StartCoroutine(_PlayFixtures(round, callback));
		}

		IEnumerator _PlayFixtures(int roundNumber, System.Action<List<Fixture>> callback) {
			progress = 0f;
			// Assumes one fixture per round involves the human, so (fixtures - 1) times games per
			// fixture is the number of simulated games; e.g. 4 fixtures of 3 games gives 9 games
			// and a step of 1/9. Taken from round 0, since every round has the same shape.
			progStep = 1f / ((rounds[0].fixtures.Count - 1) * rounds[0].fixtures[0].gameResults.Length);

			yield return Yield.GetWaitForSeconds(1f);

			FixtureList round = rounds[roundNumber];

			for(int n = 0; n < round.fixtures.Count; ++n) {
				var fix = round.fixtures[n];

				// Skips the human's fixture: only pairs whose indices both lie inside the AI
				// roster are simulated here.
				if(fix.players[0] < seasonPlayers.Length && fix.players[1] < seasonPlayers.Length) {
					yield return StartCoroutine(PlayGame(fix, n + 1));
				}

				// Yields a frame after each fixture so the dialog can redraw.
				yield return null;
			}

			GameHUD.instance.calculateAIResultsProgressDialog.HideDialog();
			callback(round.fixtures);
		}

		/// <summary>
		/// Simulates every game slot of one fixture and stores a result with both names and points.
		/// A win scores 6, or 5 when player 0 wins while startingPlayerType is human or player 1
		/// wins while it is computer. A draw gives player 0 2 (human start) or 3, and player 1 2
		/// (computer start) or 3. The loser keeps 0. These values are the ones
		/// LeagueTableInfo.AddPoints counts as wins, draws and losses.
		/// </summary>
		IEnumerator PlayGame(Fixture fixture, int gameNumber) {
			for (int n = 0; n < fixture.gameResults.Length; ++n) {
				GameStatus winner = gameManager.PlayGame(fixture.players[0], fixture.players[1]);

				Fixture.GameResult result = new Fixture.GameResult();
				result.player0 = seasonPlayers[fixture.players[0]].name;
				result.player1 = seasonPlayers[fixture.players[1]].name;

				switch (winner) {
					case GameStatus.player0Won:
						result.player0Points = (gameManager.startingPlayerType == PlayerType.human) ? 5 : 6;
						break;

					case GameStatus.player1Won:
						result.player1Points = (gameManager.startingPlayerType == PlayerType.computer) ? 5 : 6;
						break;

					default:
						result.player0Points = (gameManager.startingPlayerType == PlayerType.human) ? 2 : 3;
						result.player1Points = (gameManager.startingPlayerType == PlayerType.computer) ? 2 : 3;
						break;
				}

				progress += progStep;

				GameHUD.instance.calculateAIResultsProgressDialog.ShowProgress(progress);

				fixture.gameResults[n] = result;

				yield return null;
			}
		}

		/// <summary>
		/// Gives every AI an index equal to its roster position plus one extra slot for the human;
		/// e.g. 7 opponents yield 0 to 7, with 7 as the human.
		/// </summary>
		void CreatePlayerIndexList() {
			playerIndices = new int[seasonPlayers.Length + 1];
			for(int n = 0; n < playerIndices.Length; ++n) {
				playerIndices[n] = n;
			}
		}

		/// <summary>
		/// Builds a double round-robin with the circle method: count - 1 rounds in which each entry
		/// meets every other once, then a copy of each round with sides swapped. With 8 entries
		/// that gives 7 + 7 = 14 rounds of 4 fixtures.
		/// </summary>
		void CalculateFixtures(int numGames) {
			rounds.Clear();

			roundRobinList = new List<int>(playerIndices);

			for (int n = 0; n < roundRobinList.Count - 1; ++n) {
				CreateRound(numGames);
				RotateList();
			}

			// Captured before the loop because the loop appends to rounds.
			int count = rounds.Count;

			for(int n = 0; n < count; ++n) {
				var round = new FixtureList();

				foreach(var fixture in rounds[n].fixtures) {
					round.fixtures.Add(fixture.CreateReversed());
				}

				rounds.Add(round);
			}
		}

		/// <summary>
		/// Pairs the first half of the rotating list with the second half read backwards: for
		/// [0,1,2,3] the working list is [0,1,3,2], giving fixtures 0-3 and 1-2. With an odd count
		/// the entry at the middle position is left out of that round.
		/// </summary>
		void CreateRound(int numGames) {
			var list = new List<int>();

			for (int n = 0; n < roundRobinList.Count / 2; ++n) {
				list.Add(roundRobinList[n]);
			}

			for (int n = roundRobinList.Count - 1; n >= roundRobinList.Count / 2; --n) {
				list.Add(roundRobinList[n]);
			}

			var round = new FixtureList();

			for (int n = 0; n < list.Count / 2; ++n) {
				var fixture = new Fixture();
				fixture.players[0] = list[n];
				fixture.players[1] = list[n + list.Count / 2];
				fixture.dateStarted = System.DateTime.Today;
				// Each fixture gets one empty result slot per game; PlayGame fills them for
				// AI-only fixtures.
				fixture.gameResults = new Fixture.GameResult[numGames];

				round.fixtures.Add(fixture);
			}

			rounds.Add(round);
		}

		/// <summary>
		/// Moves the last entry to position 1 and shifts the rest right, keeping position 0 fixed;
		/// [0,1,2,3] becomes [0,3,1,2]. Remove deletes by value, which is unambiguous because
		/// indices are unique.
		/// </summary>
		void RotateList() {
			int item = roundRobinList[roundRobinList.Count - 1];
			roundRobinList.Remove(item);

			roundRobinList.Insert(1, item);
		}

		public List<Fixture> GetFixtures(int round) {
			return rounds[round].fixtures;
		}

		/// <summary>
		/// Maps 0, 1, 2 to Bronze, Silver, Gold; other values come back as the number's text.
		/// </summary>
		public string GetLeagueName(int league) {
			return ((LeagueNames)league).ToString();
		}

		public string GetDifficultyName(int difficulty) {
			return ((DifficultyNames)difficulty).ToString();
		}

		[System.Serializable]
		public class Fixture {
			public System.DateTime	dateStarted;

			public int[]			players	= new int[2];
			public GameResult[]		gameResults;

			/// <summary>
			/// Returns the same pairing with sides swapped and a new, empty results array of equal
			/// length; results are not copied.
			/// </summary>
			public Fixture CreateReversed() {
				var ret = new Fixture();

				ret.dateStarted = dateStarted;
				ret.players[0] = players[1];
				ret.players[1] = players[0];
				ret.gameResults = new GameResult[gameResults.Length];

				return ret;
			}

			public class GameResult {
				public string	player0;
				public string	player1;
				public int		player0Points;
				public int		player1Points;
			}
		}

		[System.Serializable]
		public class FixtureList {
			public List<Fixture> fixtures				= new List<Fixture>();
		}

		/// <summary>
		/// Season state of the human player: league, mode, difficulty, position in rounds and
		/// games, and a league table accumulated from stored results.
		/// </summary>
		public class LeagueSeason {
			public int				league;
			public GameMode			gameMode;
			public int				difficulty;
			public System.DateTime	dateStarted;
			public System.DateTime?	dateEnded		= null;

			public int				currentRound;

			public int				gamesPerRound;
			public int				currentGameNumber;
			public PlayerType		startingPlayerTypeLastGame;

			public List<LeagueTableInfo> leagueTableInfos = new List<LeagueTableInfo>();

			public float timeCreated;

			/// <summary>
			/// Used by deserialisation, which overwrites gamesPerRound with the stored value.
			/// </summary>
			public LeagueSeason() {
				gamesPerRound = 3;
				timeCreated = Time.time;
			}

			public LeagueSeason(StartNewSeasonDialog settingsDlg) {
				league = settingsDlg.League;
				gameMode = settingsDlg.gameMode;
				difficulty = settingsDlg.difficulty;
				dateStarted = System.DateTime.Today;
				dateEnded = null;
				currentRound = 0;
				currentGameNumber = 1;
				startingPlayerTypeLastGame = (PlayerType)(-1);
				gamesPerRound = 3;
				timeCreated = Time.time;
			}

			/// <summary>
			/// Requests the current season from the server and passes the parsed season to
			/// callback, or null on an error response or when the server holds no season. The third
			/// argument is the request timeout.
			/// </summary>
			public static void Load(System.Action<LeagueSeason> callback) {
				new LogEventRequest_GET_CURRENT_SEASON().Send((response) => {
                    LeagueSeason season = DeserialiseCloudData(response.ScriptData);
					
					callback(season);
                },
                (errResponse) => {
                    Debug.Log("Error loading season data.");
                    callback(null);
                },
                10);
			}

			public void Save() {
			}

	        /// <summary>
	        /// Reads the first entry of the data list. Fields missing from it fall back to 0
	        /// through GetValueOrDefault, except dateEnded, which stays null. gamesPerRound is set
	        /// before BuildLeagueTable because that method uses it to bound its game loops.
	        /// </summary>
	        static LeagueSeason DeserialiseCloudData(GSData data) {
                LeagueSeason season = new LeagueSeason();

                List<GSData> dataList = data.GetGSDataList("data");

                if(dataList.Count == 0) {
                    return null;
                }

                data = dataList[0];

                season.dateStarted = data.GetDate("dateStarted").GetValueOrDefault();
				season.dateEnded = data.GetDate("dateEnded");

                season.league = data.GetInt("league").GetValueOrDefault();
                season.currentRound = data.GetInt("round").GetValueOrDefault();
                season.difficulty = data.GetInt("difficulty").GetValueOrDefault();
                season.gamesPerRound = data.GetInt("gamesPerRound").GetValueOrDefault();
                season.currentGameNumber = data.GetInt("currentGameNumber").GetValueOrDefault();
                season.startingPlayerTypeLastGame = (PlayerType)data.GetInt("startingPlayerType").GetValueOrDefault();

                season.gameMode = GameModeManager.GetGameMode(data.GetString("gameMode"), season.difficulty);
                season.BuildLeagueTable(data.GetGSData("results"));

                return season;
            }

            /// <summary>
            /// Adds every stored result to the table by probing keys rather than enumerating them:
            /// round_0 to round_99, within each the human's game_1 to game_gamesPerRound, then
            /// aiResults entries Fixture 0 to Fixture 99 with Game 0 to Game gamesPerRound. Missing
            /// keys are skipped, so gaps in numbering do not stop the scan. The human is recorded
            /// under the name Player.
            /// </summary>
            void BuildLeagueTable(GSData results) {
                if(results == null) {
                    Debug.LogWarning("No season results found");
                    return;
                }
                
                for(int n = 0; n < 100; ++n) {
                    GSData round = results.GetGSData("round_" + n);
                    
                    if(round == null) {
                        continue;
                    }

                    for(int r = 1; r <= gamesPerRound; ++r) {
                        GSData game = round.GetGSData("game_" + r);

                        if(game == null) {
                            continue;
                        }

                        LeagueTableInfo.AddPoints("Player", game.GetInt("playerScore").GetValueOrDefault(), leagueTableInfos);
                        LeagueTableInfo.AddPoints(game.GetString("opponent"), game.GetInt("aiScore").GetValueOrDefault(), leagueTableInfos);
                    }

                    GSData aiResults = round.GetGSData("aiResults");

                    if(aiResults == null) {
                        continue;
                    }

                    for (int r = 0; r < 100; ++r) {
                        GSData fixture = aiResults.GetGSData("Fixture " + r);

                        if (fixture == null) {
                            continue;
                        }

                        for(int g = 0; g <= gamesPerRound; ++g) {
                            GSData game = fixture.GetGSData("Game " + g);

                            if(game == null) {
                                continue;
                            }

                            LeagueTableInfo.AddPoints(game.GetString("player0"), game.GetInt("player0Points").GetValueOrDefault(), leagueTableInfos);
                            LeagueTableInfo.AddPoints(game.GetString("player1"), game.GetInt("player1Points").GetValueOrDefault(), leagueTableInfos);
                        }
                    }
                }
            }

			/// <summary>
			/// Sorts by points only, highest first; List.Sort is not stable, so the order of tied
			/// players is not guaranteed.
			/// </summary>
			public void SortLeagueTableDescending() {
				leagueTableInfos.Sort((x, y) => y.points.CompareTo(x.points));
			}

			/// <summary>
			/// Sorts the table in place, then returns the 1-based rank of the named player, or -1
			/// if absent.
			/// </summary>
			public int GetPosition(string playerName = "Player") {
				SortLeagueTableDescending();

				for (int n = 0; n < leagueTableInfos.Count; ++n) {
					if(leagueTableInfos[n].playerName == playerName) {
						return n + 1;
					}
				}

				return -1;
			}

			/// <summary>
			/// Returns 0 for a name not in the table, and does not sort.
			/// </summary>
			public int GetScore(string playerName = "Player") {
				for(int n = 0; n < leagueTableInfos.Count; ++n) {
					if(leagueTableInfos[n].playerName == playerName) {
						return leagueTableInfos[n].points;
					}
				}

				return 0;
			}

			/// <summary>
			/// Prize fund grows with the league at 1500 times (league + 1). First place takes all
			/// of it, second 75%, third 50%, and any other position, including -1 for not found,
			/// 25%. E.g. league 1 and second place: 3000 * 0.75 = 2250.
			/// </summary>
			public int GetPrizeMoney() {
				var prizeFund = 1500 * (league + 1);
				var prizeMoney = 1f;
				var position = GetPosition("Player");

				if (position == 1) {
					prizeMoney = 1f;
				}
				else if(position == 2) {
					prizeMoney = 0.75f;
				}
				else if(position == 3) {
					prizeMoney = 0.5f;
				}
				else {
					prizeMoney = 0.25f;
				}

				return (int)(prizeFund * prizeMoney);
			}

			public LeagueTableInfo GetLeagueInfo(string name) {
				for(int n = 0; n < leagueTableInfos.Count; ++n) {
					if(leagueTableInfos[n].playerName == name) {
						return leagueTableInfos[n];
					}
				}

				return null;
			}

			public void AddPoints(string playerName, int points) {
				LeagueTableInfo.AddPoints(playerName, points, leagueTableInfos);
			}

			/// <summary>
			/// Advances to the next game, wrapping to game 1 and the next round after the last game
			/// of a round; with 3 games per round, game 3 becomes game 1 and the round increases.
			/// Sends the round update first when it changes, then the game number, and ignores the
			/// responses. Returns true when a new round began.
			/// </summary>
			public bool IncrementGameNumberAndSave() {
                bool newRound = false;

				++currentGameNumber;

				if(currentGameNumber > gamesPerRound) {
					currentGameNumber = 1;
					IncRound();
					newRound = true;
				}

                new LogEventRequest_UPDATE_SEASON_GAME_NUMBER().Set_VALUE(currentGameNumber).Send((response) => { });

                return newRound;
			}

			/// <summary>
			/// Increments the round and sends it to the server without acting on the reply.
			/// </summary>
			void IncRound() {
                ++currentRound;

                new LogEventRequest_UPDATE_SEASON_ROUND().Set_VALUE(currentRound).Send((response) => { });
            }
            
            
			/// <summary>
			/// One row of the league table, matched by player name.
			/// </summary>
			public class LeagueTableInfo {
				public string	playerName;
				public int		points;
				public int		wins;
				public int		draws;
				public int		losses;

				/// <summary>
				/// Adds points to the row with this name, creating and appending one if none
				/// exists. The amount also classifies the game: 0 is a loss, 2 or 3 a draw, 5 or 6
				/// a win; any other value changes points only.
				/// </summary>
				public static void AddPoints(string playerName, int points, List<LeagueTableInfo> infoList) {
					var item = new LeagueTableInfo();
					item.playerName = playerName;

					foreach (var info in infoList) {
						if (info.playerName == playerName) {
							item = info;
							break;
						}
					}

					item.points += points;

					switch (points) {
						case 0: ++item.losses; break;
						case 2: case 3: ++item.draws; break;
						case 5: case 6: ++item.wins; break;
					}

					if (!infoList.Contains(item)) {
						infoList.Add(item);
					}
				}

				public override string ToString() {
					return string.Format("Name: {0}, Points: {1}, Wins: {2}, Draws: {3}, Losses: {4}", playerName, points, wins, draws, losses);
				}
			}
		}
	}
}
