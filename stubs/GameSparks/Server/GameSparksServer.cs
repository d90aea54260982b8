// Stand-in for the game's GameSparks server (its cloud code, virtual goods, downloadables and uploads), for the
// .NET build: plain and in process. The player's state is kept in gamesparks-player.json in the data folder,
// seeded from GameSparksServerData.json (embedded) when there is none; uploads stay in memory. Clients reach it
// through GameSparksWebSocket by host name (a nonce answered with the HMAC of the API secret, then JSON requests
// and pushed messages); its file host answers WWW for downloadable PNGs and uploads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GameSparks.Core;
using GameSparks.Platforms;
using UnityEngine;

namespace GameSparks.Server
{
	public static class GameSparksServer
	{
		public const string SocketHost = "ws.gamesparks.local";
		public const string FileHost = "files.gamesparks.local";
		public const string ApiKey = "c4-local";
		public const string ApiSecret = "c4-local-secret";

		class Connection
		{
			public GameSparksWebSocket socket;
			public string nonce;
			public bool connected, authenticated;
		}

		// The player's state; the public part is open to tests.
		public static long Gold;
		public static int HighestLeague;
		public static Dictionary<string, long> Goods;
		public static GSData Season { get { return season == null ? null : new GSData(season); } }
		public static GSData OpponentHistory { get { return new GSData(history); } }
		public static int Uploads { get { return uploads.Count; } }

		static string UserId, DisplayName, Country, DailyReward;
		static long DailyRewardGold;
		static bool NewPlayer;
		/// <summary>The day the daily reward was last given (null: due at the next authentication).</summary>
		static DateTime? LastRewardDay;
		static List<Dictionary<string, object>> catalogue;
		static Dictionary<string, object> season, history, opponentIndexes;
		static Dictionary<string, byte[]> uploads;
		static Dictionary<string, Connection> uploadTokens;
		static int nextId;
		static byte[] blankPng;
		static string savedState;

		static string StatePath { get { return Path.Combine(Application.persistentDataPath, "gamesparks-player.json"); } }

		static GameSparksServer()
		{
			Load();
		}

		/// <summary>Reloads the player's state (the saved file, else the seed) and registers the hosts.</summary>
		public static void Reset()
		{
			Load();
			Register();
		}

		public static void Register()
		{
			GameSparksWebSocket.AddServer(SocketHost, Accept);
			WWW.AddServer(FileHost, Serve);
		}

		static void Load()
		{
			var asm = typeof(GameSparksServer).Assembly;
			var name = asm.GetManifestResourceNames().First(n => n.EndsWith("GameSparksServerData.json"));
			Dictionary<string, object> seed;
			using(var reader = new StreamReader(asm.GetManifestResourceStream(name)))
				seed = (Dictionary<string, object>)Json.Parse(reader.ReadToEnd());
			var data = new GSData(seed);
			UserId = data.GetString("userId");
			DisplayName = null;
			DailyReward = data.GetGSData("dailyReward").GetString("text");
			DailyRewardGold = data.GetGSData("dailyReward").GetLong("currency1").GetValueOrDefault();
			catalogue = ((List<object>)seed["catalogue"]).Cast<Dictionary<string, object>>().ToList();
			savedState = File.Exists(StatePath) ? File.ReadAllText(StatePath) : null;
			data = new GSData(savedState == null ? seed : (Dictionary<string, object>)Json.Parse(savedState));
			Gold = data.GetLong("currency1").GetValueOrDefault();
			Goods = data.GetGSData("virtualGoods").BaseData.ToDictionary(p => p.Key, p => Convert.ToInt64(p.Value));
			Country = data.GetString("country");
			HighestLeague = data.GetInt("highestLeague").GetValueOrDefault();
			NewPlayer = data.GetBoolean("newPlayer") ?? true;
			var day = data.GetString("lastRewardDay");
			LastRewardDay = day == null ? (DateTime?)null : DateTime.ParseExact(day, "yyyy-MM-dd", CultureInfo.InvariantCulture);
			season = data.GetGSData("season")?.BaseData as Dictionary<string, object>;
			history = data.GetGSData("history")?.BaseData as Dictionary<string, object> ?? new Dictionary<string, object>();
			opponentIndexes = data.GetGSData("opponentIndexes")?.BaseData as Dictionary<string, object> ?? new Dictionary<string, object>();
			uploads = new Dictionary<string, byte[]>();
			uploadTokens = new Dictionary<string, Connection>();
		}

		/// <summary>Writes the player's state to its file when a request has changed it.</summary>
		static void Save()
		{
			var state = Json.Write(new Dictionary<string, object> {
				{ "currency1", Gold }, { "virtualGoods", GoodsData() }, { "country", Country }, { "highestLeague", (long)HighestLeague },
				{ "newPlayer", NewPlayer }, { "lastRewardDay", LastRewardDay == null ? null : LastRewardDay.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) },
				{ "season", season }, { "history", history }, { "opponentIndexes", opponentIndexes } });
			if(state != savedState)
				File.WriteAllText(StatePath, savedState = state);
		}

		static Dictionary<string, object> Good(string shortCode)
		{
			return catalogue.FirstOrDefault(g => (string)g["shortCode"] == shortCode);
		}

		static long Owned(string shortCode)
		{
			long n;
			return Goods.TryGetValue(shortCode, out n) ? n : 0;
		}

		static void AddGood(string shortCode, long quantity)
		{
			var n = Owned(shortCode) + quantity;
			if(n > 0)
				Goods[shortCode] = n;
			else
				Goods.Remove(shortCode);
		}

		static Dictionary<string, object> GoodsData()
		{
			return Goods.ToDictionary(p => p.Key, p => (object)p.Value);
		}

		static Dictionary<string, object> Error(string key, string value)
		{
			return new Dictionary<string, object> { { key, value } };
		}

		static void Send(Connection c, Dictionary<string, object> frame)
		{
			c.socket.Receive(Json.Write(frame));
		}

		// ---- the socket: handshake, then requests ----

		static Action<string> Accept(GameSparksWebSocket socket)
		{
			var c = new Connection { socket = socket, nonce = Guid.NewGuid().ToString("N") };
			var path = new Uri(socket.Url).AbsolutePath;
			var apiKey = path.Substring(path.LastIndexOf('/') + 1);
			Send(c, new Dictionary<string, object> { { "@class", ".AuthenticatedConnectResponse" }, { "nonce", c.nonce } });
			return (text) =>
			{
				if(text == null)
					c.connected = false;
				else if(c.connected)
					Receive(c, new GSData((IDictionary<string, object>)Json.Parse(text)));
				else
				{
					var request = new GSData((IDictionary<string, object>)Json.Parse(text));
					var ok = apiKey == ApiKey && request.GetString("@class") == ".AuthenticatedConnectRequest"
						&& request.GetString("hmac") == GameSparksUtil.MakeHmac(c.nonce, ApiSecret);
					var answer = new Dictionary<string, object> { { "@class", ".AuthenticatedConnectResponse" } };
					if(ok)
						answer["sessionId"] = Guid.NewGuid().ToString("N");
					else
						answer["error"] = Error(apiKey == ApiKey ? "hmac" : "apiKey", "INVALID");
					Send(c, answer);
					c.connected = ok;
					if(!ok)
						socket.ServerClose();
				}
			};
		}

		static void Receive(Connection c, GSData request)
		{
			var type = request.GetString("@class") ?? "";
			var response = new Dictionary<string, object> {
				{ "@class", type == ".DeviceAuthenticationRequest" ? ".AuthenticationResponse" : type.Replace("Request", "Response") },
				{ "requestId", request.GetString("requestId") } };
			var scriptData = new Dictionary<string, object>();
			var messages = new List<Dictionary<string, object>>();
			Dictionary<string, object> error;
			if(type != ".DeviceAuthenticationRequest" && !c.authenticated)
				error = Error("authentication", "NOTAUTHORIZED");
			else
				error = Handle(c, type, request, response, scriptData, messages);
			if(error != null)
				response["error"] = error;
			else if(scriptData.Count > 0)
				response["scriptData"] = scriptData;
			Save();
			Send(c, response);
			foreach(var message in messages)
				Send(c, message);
		}

		static Dictionary<string, object> Handle(Connection c, string type, GSData request, Dictionary<string, object> response,
			Dictionary<string, object> scriptData, List<Dictionary<string, object>> messages)
		{
			var shortCode = request.GetString("shortCode");
			var good = shortCode == null ? null : Good(shortCode);
			var quantity = request.GetLong("quantity").GetValueOrDefault(1);
			switch(type)
			{
			case ".DeviceAuthenticationRequest":
				c.authenticated = true;
				DisplayName = request.GetString("displayName") ?? DisplayName;
				var reward = "";
				if(LastRewardDay != DateTime.Today)
				{
					LastRewardDay = DateTime.Today;
					reward = DailyReward;
					Gold += DailyRewardGold;
				}
				response["authToken"] = Guid.NewGuid().ToString("N");
				response["displayName"] = DisplayName;
				response["newPlayer"] = NewPlayer;
				response["userId"] = UserId;
				NewPlayer = false;
				scriptData["RegionSelector"] = false;
				scriptData["Reward"] = reward;
				return null;
			case ".AccountDetailsRequest":
				response["currency1"] = Gold;
				response["virtualGoods"] = GoodsData();
				response["location"] = new Dictionary<string, object> { { "country", Country } };
				response["displayName"] = DisplayName;
				response["userId"] = UserId;
				return null;
			case ".ListVirtualGoodsRequest":
				response["virtualGoods"] = catalogue;
				return null;
			case ".BuyVirtualGoodsRequest":
				if(good == null)
					return Error("shortCode", "UNRECOGNISED");
				var max = Convert.ToInt64(good["maxQuantity"]);
				var cost = Convert.ToInt64(good["currency1Cost"]) * quantity;
				if(max > 0 && Owned(shortCode) + quantity > max)
					return Error("quantity", "EXCEEDS_MAX_QUANTITY");
				if(Gold < cost)
					return Error("currency1", "INSUFFICIENT_FUNDS");
				Gold -= cost;
				AddGood(shortCode, quantity);
				response["currencyConsumed"] = cost;
				response["currencyType"] = 1L;
				response["boughtItems"] = new List<object> { new Dictionary<string, object> { { "shortCode", shortCode }, { "quantity", quantity } } };
				return null;
			case ".ConsumeVirtualGoodRequest":
				if(good == null)
					return Error("shortCode", "UNRECOGNISED");
				if(Owned(shortCode) < quantity)
					return Error("quantity", "INSUFFICIENT_QUANTITY");
				AddGood(shortCode, -quantity);
				object contains;
				if(good.TryGetValue("contains", out contains))
					foreach(var item in (Dictionary<string, object>)contains)
						AddGood(item.Key, Convert.ToInt64(item.Value) * quantity);
				return null;
			case ".GetDownloadableRequest":
				if(good == null)
					return Error("shortCode", "INVALID");
				response["shortCode"] = shortCode;
				response["url"] = "http://" + FileHost + "/downloadable/" + shortCode + ".png";
				return null;
			case ".GetUploadUrlRequest":
				var token = "u" + (++nextId);
				uploadTokens[token] = c;
				response["url"] = "http://" + FileHost + "/upload/" + token;
				return null;
			case ".GetUploadedRequest":
				var uploadId = request.GetString("uploadId") ?? "";
				if(!uploads.ContainsKey(uploadId))
					return Error("uploadId", "INVALID");
				response["size"] = (long)uploads[uploadId].Length;
				response["url"] = "http://" + FileHost + "/uploaded/" + uploadId;
				return null;
			case ".EndSessionRequest":
				c.authenticated = false;
				return null;
			case ".LogEventRequest":
				return LogEvent(request.GetString("eventKey") ?? "", request, scriptData, messages);
			default:
				return Error("@class", "UNKNOWN_REQUEST");
			}
		}

		// ---- cloud code: the game's events ----

		static Dictionary<string, object> Results(long round)
		{
			var results = (Dictionary<string, object>)season["results"];
			object r;
			if(!results.TryGetValue("round_" + round, out r))
				results["round_" + round] = r = new Dictionary<string, object>();
			return (Dictionary<string, object>)r;
		}

		static Dictionary<string, object> LogEvent(string key, GSData request, Dictionary<string, object> scriptData, List<Dictionary<string, object>> messages)
		{
			var value = request.GetLong("VALUE").GetValueOrDefault();
			var seasonEvent = key.StartsWith("UPDATE_SEASON_") || key == "UPDATE_STARTING_PLAYERTYPE" || key.StartsWith("SAVE_SEASON_");
			if(seasonEvent && season == null)
				return Error("season", "NOT_FOUND");
			switch(key)
			{
			case "GRANT_CURRENCY_1":
				Gold += request.GetLong("AMOUNT").GetValueOrDefault();
				scriptData["currency1"] = Gold;
				break;
			case "ADD_VIRTUAL_GOOD":
				var shortCode = request.GetString("SHORT_CODE");
				if(shortCode == null || Good(shortCode) == null)
					return Error("SHORT_CODE", "UNRECOGNISED");
				AddGood(shortCode, request.GetLong("QTY").GetValueOrDefault(1));
				break;
			case "GET_PLAYER_VGOODS":
				scriptData["vgoods"] = GoodsData();
				break;
			case "SAVE_OPPONENT_INDEX":
				opponentIndexes[request.GetString("GAME_MODE") ?? ""] = new Dictionary<string, object> {
					{ "OpponentIndex", request.GetLong("INDEX").GetValueOrDefault() }, { "Difficulty", request.GetLong("DIFFICULTY").GetValueOrDefault() } };
				break;
			case "GET_OPPONENT_INDEX":
				object saved;
				if(opponentIndexes.TryGetValue(request.GetString("GAME_MODE") ?? "", out saved))
					foreach(var p in (Dictionary<string, object>)saved)
						scriptData[p.Key] = p.Value;
				break;
			case "SAVE_OPPONENT_HISTORY":
				history[request.GetString("OPPONENT_NAME") ?? ""] = new Dictionary<string, object> {
					{ "wins", request.GetLong("WINS").GetValueOrDefault() }, { "draws", request.GetLong("DRAWS").GetValueOrDefault() },
					{ "losses", request.GetLong("LOSSES").GetValueOrDefault() } };
				break;
			case "OPPONENT_HISTORY_QUERY":
				var name = request.GetString("OPPONENT_NAME") ?? "";
				var found = history.Where(p => name == "" || p.Key == name).ToDictionary(p => p.Key, p => p.Value);
				scriptData["data"] = new List<object> { found };
				break;
			case "SAVE_CURRENT_SEASON":
				season = new Dictionary<string, object>(request.GetGSData("DATA") == null ? new Dictionary<string, object>() : request.GetGSData("DATA").BaseData);
				if(!(season.ContainsKey("results") && season["results"] is Dictionary<string, object>))
					season["results"] = new Dictionary<string, object>();
				break;
			case "GET_CURRENT_SEASON":
				scriptData["data"] = season == null ? new List<object>() : new List<object> { season };
				break;
			case "GET_SEASON_FIELD_VALUE":
				var field = request.GetString("FIELD_NAME") ?? "";
				scriptData["seasonExists"] = season != null;
				if(season != null && season.ContainsKey(field))
					scriptData[field] = season[field];
				break;
			case "UPDATE_SEASON_FIELD_VALUE":
				var fields = request.GetGSData("VALUE");
				if(fields != null)
					foreach(var p in fields.BaseData)
						season[p.Key] = p.Value;
				break;
			case "UPDATE_SEASON_GAME_NUMBER":
				season["currentGameNumber"] = value;
				break;
			case "UPDATE_SEASON_ROUND":
				season["round"] = value;
				break;
			case "UPDATE_STARTING_PLAYERTYPE":
				season["startingPlayerType"] = value;
				break;
			case "SAVE_SEASON_GAME_RESULT":
				Results(request.GetLong("ROUND").GetValueOrDefault())["game_" + request.GetLong("GAME").GetValueOrDefault()] =
					request.GetGSData("RESULT_DATA") == null ? null : request.GetGSData("RESULT_DATA").BaseData;
				break;
			case "SAVE_SEASON_ROUND_AI_RESULTS":
				Results(request.GetLong("ROUND").GetValueOrDefault())["aiResults"] =
					request.GetGSData("RESULTS") == null ? null : request.GetGSData("RESULTS").BaseData;
				break;
			case "ABANDON_SEASON":
				season = null;
				break;
			case "SET_HIGHEST_LEAGUE":
				var league = request.GetInt("LEAGUE_NUMBER").GetValueOrDefault();
				if(league > HighestLeague)
				{
					HighestLeague = league;
					messages.Add(new Dictionary<string, object> { { "@class", ".ScriptMessage" }, { "extCode", "LEAGUE_ADVANCED_MESSAGE" },
						{ "messageId", Guid.NewGuid().ToString("N") }, { "data", new Dictionary<string, object> { { "HighestLeague", (long)league } } } });
				}
				scriptData["HighestLeague"] = (long)HighestLeague;
				break;
			case "GET_HIGHEST_LEAGUE":
				scriptData["HighestLeague"] = (long)HighestLeague;
				break;
			default:
				return Error("eventKey", "INVALID");
			}
			return null;
		}

		// ---- the file host ----

		static byte[] Serve(string url, byte[] body)
		{
			var parts = new Uri(url).AbsolutePath.Trim('/').Split('/');
			if(parts.Length != 2)
				return null;
			Connection c;
			switch(parts[0])
			{
			case "downloadable":
				return parts[1].EndsWith(".png") && Good(parts[1].Substring(0, parts[1].Length - 4)) != null ? BlankPng() : null;
			case "uploaded":
				byte[] file;
				return uploads.TryGetValue(parts[1], out file) ? file : null;
			case "upload":
				if(body == null || !uploadTokens.TryGetValue(parts[1], out c))
					return null;
				uploadTokens.Remove(parts[1]);
				var id = "upload" + (++nextId);
				uploads[id] = FilePart(body);
				if(c.connected)
					Send(c, new Dictionary<string, object> { { "@class", ".UploadCompleteMessage" }, { "uploadId", id },
						{ "messageId", Guid.NewGuid().ToString("N") }, { "uploadData", new Dictionary<string, object> { { "fileSize", (long)uploads[id].Length } } } });
				return Encoding.UTF8.GetBytes(Json.Write(new Dictionary<string, object> { { "uploadId", id } }));
			}
			return null;
		}

		/// <summary>The PNG inside a form post (from its signature to the closing boundary), else the whole body.</summary>
		static byte[] FilePart(byte[] body)
		{
			var text = Encoding.Latin1.GetString(body);
			var start = text.IndexOf("\x89PNG", StringComparison.Ordinal);
			if(start < 0)
				return body;
			var end = text.LastIndexOf("\r\n--", StringComparison.Ordinal);
			if(end < start)
				end = text.Length;
			return body.Skip(start).Take(end - start).ToArray();
		}

		/// <summary>A 64x64 white PNG.</summary>
		static byte[] BlankPng()
		{
			return blankPng ?? (blankPng = new Texture2D(64, 64).EncodeToPNG());
		}
	}
}
