/*
 * Wraps a server message in this type and passes it to one static listener; the handler key is
 * registered by the static constructor, which C# runs only when the class is first used.
 */
namespace GameSparks.Api.Messages {
	using GameSparks.Core;
	using GameSparks.Api.Messages;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	public class ScriptMessage_LEAGUE_ADVANCED_MESSAGE : ScriptMessage
	{
		public static System.Action<ScriptMessage_LEAGUE_ADVANCED_MESSAGE> Listener;

		static ScriptMessage_LEAGUE_ADVANCED_MESSAGE() 
		{
			GSMessage.handlers.Add(".ScriptMessage_LEAGUE_ADVANCED_MESSAGE", Create);
		}

		static ScriptMessage_LEAGUE_ADVANCED_MESSAGE Create(GSData data) 
		{
			ScriptMessage_LEAGUE_ADVANCED_MESSAGE message = new ScriptMessage_LEAGUE_ADVANCED_MESSAGE(data);
			return message;
		}

		public ScriptMessage_LEAGUE_ADVANCED_MESSAGE(GSData data) : base(data)
		{
		}
	
	    public override void NotifyListeners()
	    {
	        // With Listener null the message is dropped.
	        if(Listener != null)
	            Listener(this);
		}
	}
}
