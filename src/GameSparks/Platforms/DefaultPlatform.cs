using System;
using GameSparks.Core;
using UnityEngine;

namespace GameSparks.Platforms
{
	/// <summary>
	/// Provides the platform implementation for Unity.
	/// e.g. REST, Regular Socket, Timer etc.
	/// </summary>
	public class DefaultPlatform : PlatformBase
	{
		/// <summary>
		/// Initializes a new instance of the GameSparks.Platforms.DefaultPlatform class.
		/// </summary>
		public DefaultPlatform () : base()
		{
		}

		/// <summary>
		/// Gets the timer.
		/// </summary>
		/// <returns>The timer.</returns>
		public override IGameSparksTimer GetTimer ()
		{
			// Each call returns a new timer, so callers never share one.
			return new GameSparksTimer ();
		}

		/// <summary>
		/// Makes the hmac.
		/// </summary>
		/// <returns>The hmac.</returns>
		/// <param name="stringToHmac">String to hmac.</param>
		/// <param name="secret">Secret.</param>
		public override string MakeHmac (string stringToHmac, string secret)
		{
			// Signing is delegated to GameSparksUtil, and the string and secret are passed through
			// unchanged.
			return GameSparksUtil.MakeHmac(stringToHmac, secret);
		}

		/// <summary>
		/// Gets the socket.
		/// </summary>
		/// <returns>The socket.</returns>
		/// <param name="url">URL.</param>
		/// <param name="messageReceived">Message received.</param>
		/// <param name="closed">Closed.</param>
		/// <param name="opened">Opened.</param>
		/// <param name="error">Error.</param>
		public override IGameSparksWebSocket GetSocket (string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error)
		{
			var result = new GameSparksWebSocket();
			// Callbacks are wired before the socket is returned, so the caller never receives an
			// uninitialized socket.
			result.Initialize (url, messageReceived, closed, opened, error);
			return result;
		}
	}
}
