// Stand-in for the GameSparks SDK's messages (GameSparks.Api.Messages), for the .NET build: messages the server
// pushes. GS makes one with the handler registered for its class (for a script message, its class + "_" + its
// extCode first) and calls NotifyListeners.
using System;
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
	public abstract class GSMessage : GSTypedResponse
	{
		public static readonly Dictionary<string, Func<GSData, GSMessage>> handlers = new Dictionary<string, Func<GSData, GSMessage>> {
			{ ".ScriptMessage", (data) => new ScriptMessage(data) },
			{ ".UploadCompleteMessage", (data) => new UploadCompleteMessage(data) },
		};

		protected GSMessage(GSData data) : base(data) {}

		public abstract void NotifyListeners();
	}

	public class ScriptMessage : GSMessage
	{
		public static Action<ScriptMessage> Listener;

		public ScriptMessage(GSData data) : base(data) {}
		public string ExtCode { get { return response.GetString("extCode"); } }

		public override void NotifyListeners()
		{
			if(Listener != null)
				Listener(this);
		}
	}

	public class UploadCompleteMessage : GSMessage
	{
		public static Action<UploadCompleteMessage> Listener;

		public UploadCompleteMessage(GSData data) : base(data) {}

		public override void NotifyListeners()
		{
			if(Listener != null)
				Listener(this);
		}
	}
}
