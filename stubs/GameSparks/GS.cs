// Stand-in for the GameSparks SDK's client core (GameSparks.Core: GS, GSTypedRequest, GSTypedResponse), for the
// .NET build. GS reaches the server only through the project's platform (PlatformBase): its socket carries JSON
// frames, MakeHmac answers the server's nonce and its timers serve request time-outs. Frames are queued as they
// come and handled by Update (GameSparksUnity pumps it once a frame), so every answer arrives in a later frame.
using System;
using System.Collections.Generic;
using GameSparks.Api.Messages;
using GameSparks.Platforms;
using UnityEngine;

namespace GameSparks.Core
{
	public static class GS
	{
		class Pending
		{
			public GSRequestData data;
			public bool durable;
			public int timeoutSeconds;
			public Action<GSObject> callback;
			public IGameSparksTimer timer;
		}

		public const int DefaultTimeoutSeconds = 5;

		public static bool Available { get; private set; }
		public static bool Authenticated { get; private set; }
		public static event Action<bool> GameSparksAvailable;
		public static event Action<string> GameSparksAuthenticated;

		static object owner;
		static PlatformBase platform;
		static GameSparksSettings settings;
		static IGameSparksWebSocket socket;
		static int nextRequestId;
		static float lastPump = -1;
		static readonly List<KeyValuePair<float, Action>> inbox = new List<KeyValuePair<float, Action>>();
		static readonly Dictionary<string, Pending> pending = new Dictionary<string, Pending>();
		static readonly List<Pending> waiting = new List<Pending>();	// sent at the next authentication

		/// <summary>Connects for owner (a GameSparksUnity) with its platform and settings; the last one wins.</summary>
		public static void Initialise(object owner, PlatformBase platform, GameSparksSettings settings)
		{
			Disconnect();
			GS.owner = owner;
			GS.platform = platform;
			GS.settings = settings;
			if(platform == null || settings == null)
			{
				Debug.LogWarning("GS: no platform or settings, not connecting");
				return;
			}
			IGameSparksWebSocket s = null;
			s = platform.GetSocket(
				"wss://ws.gamesparks.local/ws/live/" + settings.ApiKey,
				(text) => Queue(() => { if(s == socket) Receive(text); }),
				() => Queue(() => { if(s == socket) Disconnect(); }),
				() => {},
				(error) => Queue(() => { if(s == socket) { Debug.LogWarning("GS: " + error); Disconnect(); } }));
			socket = s;
			s.Open();
		}

		/// <summary>Disconnects when owner holds the connection (a manager being disabled or destroyed).</summary>
		public static void Release(object owner)
		{
			if(owner == GS.owner)
				Disconnect();
		}

		public static void Disconnect()
		{
			var s = socket;
			var wasAvailable = Available;
			socket = null;
			owner = null;
			Available = Authenticated = false;
			if(s != null)
				s.Close();
			foreach(var p in new List<Pending>(pending.Values))
			{
				StopTimer(p);
				Wait(p);
			}
			pending.Clear();
			if(wasAvailable && GameSparksAvailable != null)
				GameSparksAvailable(false);
		}

		/// <summary>Forgets everything: connection, queues, timers and event handlers (for a fresh start).</summary>
		public static void Reset()
		{
			GameSparksAvailable = null;
			GameSparksAuthenticated = null;
			Disconnect();
			inbox.Clear();
			waiting.Clear();
			GameSparksTimer.StopAll();
			lastPump = -1;
		}

		/// <summary>Handles what came in before this frame and runs the timers; once a frame at most.</summary>
		public static void Update()
		{
			var now = Time.time;
			if(now == lastPump)
				return;
			var elapsed = lastPump < 0 || now < lastPump ? 0f : now - lastPump;
			lastPump = now;
			while(inbox.Count > 0 && inbox[0].Key != now)
			{
				var action = inbox[0].Value;
				inbox.RemoveAt(0);
				action();
			}
			GameSparksTimer.Tick(elapsed);
		}

		static void Queue(Action action)
		{
			inbox.Add(new KeyValuePair<float, Action>(Time.time, action));
		}

		internal static void Send(GSRequestData data, bool durable, int timeoutSeconds, Action<GSObject> callback)
		{
			var p = new Pending { data = data, durable = durable, timeoutSeconds = timeoutSeconds > 0 ? timeoutSeconds : DefaultTimeoutSeconds, callback = callback };
			if(Available && (Authenticated || !durable))
				Transmit(p);
			else
				Wait(p);
		}

		/// <summary>Keeps a request for the next authentication; one that is not durable fails at its time-out.</summary>
		static void Wait(Pending p)
		{
			waiting.Add(p);
			if(p.durable)
				return;
			p.timer = platform != null ? platform.GetTimer() : new GameSparksTimer();
			p.timer.Initialize(p.timeoutSeconds * 1000, () =>
			{
				StopTimer(p);
				if(waiting.Remove(p))
					p.callback(TimeoutResponse(p.data));
			});
		}

		static void Transmit(Pending p)
		{
			var id = (++nextRequestId).ToString();
			p.data.AddString("requestId", id);
			pending[id] = p;
			if(!p.durable)
			{
				p.timer = platform.GetTimer();
				p.timer.Initialize(p.timeoutSeconds * 1000, () =>
				{
					StopTimer(p);
					if(pending.Remove(id))
						p.callback(TimeoutResponse(p.data));
				});
			}
			socket.Send(p.data.JSON);
		}

		static void StopTimer(Pending p)
		{
			if(p.timer != null)
				p.timer.Stop();
			p.timer = null;
		}

		static GSObject TimeoutResponse(GSRequestData request)
		{
			var type = request.GetString("@class") ?? "";
			var error = new Dictionary<string, object> { { "error", "timeout" } };
			return new GSObject(new Dictionary<string, object> {
				{ "@class", type.Replace("Request", "Response") }, { "requestId", request.GetString("requestId") }, { "error", error } });
		}

		static void Receive(string text)
		{
			var data = new GSObject(Json.Parse(text) as IDictionary<string, object>);
			var type = data.Type ?? "";
			if(type == ".AuthenticatedConnectResponse")
			{
				if(data.ContainsKey("error"))
				{
					Debug.LogWarning("GS: connection refused " + data.GetGSData("error").JSON);
					Disconnect();
				}
				else if(data.ContainsKey("nonce"))
				{
					// The answer's os is fixed to "Android" here, whatever the platform; the SDK
					// fills that field from the platform's device OS.
					var answer = new GSRequestData().AddString("@class", ".AuthenticatedConnectRequest")
						.AddString("hmac", platform.MakeHmac(data.GetString("nonce"), settings.ApiSecret)).AddString("os", "Android");
					socket.Send(answer.JSON);
				}
				else
				{
					Available = true;
					if(GameSparksAvailable != null)
						GameSparksAvailable(true);
				}
			}
			else if(type.EndsWith("Response"))
			{
				Pending p;
				var id = data.GetString("requestId");
				if(id == null || !pending.TryGetValue(id, out p))
					return;
				pending.Remove(id);
				StopTimer(p);
				if(type == ".AuthenticationResponse" && !data.ContainsKey("error"))
				{
					Authenticated = true;
					if(GameSparksAuthenticated != null)
						GameSparksAuthenticated(data.GetString("userId"));
					foreach(var d in waiting.ToArray())
					{
						waiting.Remove(d);
						StopTimer(d);
						Transmit(d);
					}
				}
				p.callback(data);
			}
			else
			{
				Func<GSData, GSMessage> create;
				if(GSMessage.handlers.TryGetValue(type + "_" + data.GetString("extCode"), out create) || GSMessage.handlers.TryGetValue(type, out create))
					create(data).NotifyListeners();
			}
		}
	}

	public abstract class GSTypedRequest<TRequest, TResponse> where TRequest : GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse
	{
		protected GSRequestData request = new GSRequestData();
		bool durable;

		protected GSTypedRequest(string requestType)
		{
			request.AddString("@class", "." + requestType);
		}

		protected abstract GSTypedResponse BuildResponse(GSObject response);

		/// <summary>A durable request waits for an authenticated connection with no time-out.</summary>
		public TRequest SetDurable(bool durable)
		{
			this.durable = durable;
			return (TRequest)this;
		}

		/// <summary>The callback gets the answer, errors included.</summary>
		public void Send(Action<TResponse> callback) { Send(callback, callback, 0); }
		public void Send(Action<TResponse> callback, int timeoutSeconds) { Send(callback, callback, timeoutSeconds); }
		public void Send(Action<TResponse> success, Action<TResponse> error) { Send(success, error, 0); }

		public void Send(Action<TResponse> success, Action<TResponse> error, int timeoutSeconds)
		{
			GS.Send(request, durable, timeoutSeconds, (data) =>
			{
				var response = (TResponse)BuildResponse(data);
				var callback = response.HasErrors ? error : success;
				if(callback != null)
					callback(response);
			});
		}
	}

	public class GSTypedResponse
	{
		protected readonly GSData response;

		public GSTypedResponse(GSData response)
		{
			this.response = response ?? new GSData();
		}

		public GSData BaseData { get { return response; } }
		public bool HasErrors { get { return response.ContainsKey("error"); } }
		public GSData Errors { get { return response.GetGSData("error"); } }
		public GSData ScriptData { get { return response.GetGSData("scriptData") ?? new GSData(); } }
		public string JSONString { get { return response.JSON; } }
	}
}
