// Stand-in for the GameSparks SDK's platform layer (GameSparks.Platforms; GameSparksUtil in GameSparks.Core), for
// the .NET build: the base of the project's DefaultPlatform, the timer and socket interfaces, a timer run on game
// time by GS's pump, an in-process socket that reaches a stand-in server by host name, and a real HMAC-SHA256.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace GameSparks.Platforms
{
	public abstract class PlatformBase : MonoBehaviour
	{
		public abstract IGameSparksTimer GetTimer();
		public abstract string MakeHmac(string stringToHmac, string secret);
		public abstract IGameSparksWebSocket GetSocket(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error);
	}

	public interface IGameSparksTimer
	{
		/// <summary>Calls callback every interval milliseconds until stopped.</summary>
		void Initialize(int interval, Action callback);
		void Trigger();
		void Stop();
	}

	public interface IControlledTimer
	{
		void Update(long ticks);
	}

	public interface IGameSparksWebSocket
	{
		void Open();
		void Send(string message);
		void Close();
	}

	/// <summary>A repeating timer on game time, fired on the main thread from GS's pump.</summary>
	public class GameSparksTimer : IGameSparksTimer
	{
		static readonly List<GameSparksTimer> running = new List<GameSparksTimer>();
		float interval, elapsed;
		Action callback;

		public void Initialize(int interval, Action callback)
		{
			this.interval = interval / 1000f;
			this.callback = callback;
			elapsed = 0;
			if(!running.Contains(this))
				running.Add(this);
		}

		public void Trigger()
		{
			if(callback != null)
				callback();
		}

		public void Stop()
		{
			running.Remove(this);
			callback = null;
		}

		internal static void Tick(float seconds)
		{
			foreach(var timer in running.ToArray())
			{
				if(!running.Contains(timer))
					continue;
				timer.elapsed += seconds;
				if(timer.elapsed >= timer.interval)
				{
					timer.elapsed -= timer.interval;
					timer.Trigger();
				}
			}
		}

		internal static void StopAll()
		{
			running.Clear();
		}
	}

	/// <summary>
	/// A socket joined in process to the server registered for its URL's host name (no network). Frames are
	/// JSON text both ways; the server answers with Receive and ends the connection with ServerClose.
	/// </summary>
	public class GameSparksWebSocket : IGameSparksWebSocket
	{
		static readonly Dictionary<string, Func<GameSparksWebSocket, Action<string>>> servers = new Dictionary<string, Func<GameSparksWebSocket, Action<string>>>();

		/// <summary>accept(socket) is called on Open and returns the server's receiver of the client's frames (null = closed).</summary>
		public static void AddServer(string host, Func<GameSparksWebSocket, Action<string>> accept)
		{
			servers[host] = accept;
		}

		string url;
		Action<string> messageReceived, error, server;
		Action closed, opened;
		bool open;

		public string Url { get { return url; } }

		public void Initialize(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error)
		{
			this.url = url;
			this.messageReceived = messageReceived;
			this.closed = closed;
			this.opened = opened;
			this.error = error;
		}

		public void Open()
		{
			Func<GameSparksWebSocket, Action<string>> accept;
			if(!servers.TryGetValue(new Uri(url).Host, out accept))
			{
				error("Cannot resolve host " + new Uri(url).Host);
				return;
			}
			open = true;
			opened();
			server = accept(this);
		}

		public void Send(string message)
		{
			if(open)
				server(message);
		}

		public void Close()
		{
			if(!open)
				return;
			open = false;
			server(null);
			closed();
		}

		public void Receive(string message)
		{
			if(open)
				messageReceived(message);
		}

		public void ServerClose()
		{
			if(!open)
				return;
			open = false;
			closed();
		}
	}
}

namespace GameSparks.Core
{
	public static class GameSparksUtil
	{
		/// <summary>HMAC-SHA256 of the text with the secret, in base64.</summary>
		public static string MakeHmac(string stringToHmac, string secret)
		{
			using(var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToHmac)));
		}
	}
}
