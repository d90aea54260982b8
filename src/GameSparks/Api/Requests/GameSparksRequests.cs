/*
 * Builds typed requests, each of which logs one named server event. Every class fixes its eventKey
 * in the constructor. Its Set_ methods then add the event's parameters to the base class's request
 * object and return the same instance, so calls can be chained before the request is sent. Classes
 * built on LogEventRequest wrap the reply in a LogEventResponse. The LogChallengeEventRequest
 * variants also take a challenge instance id and wrap the reply in a LogChallengeEventResponse.
 * Nothing here checks that a parameter was set, so a setter that is never called just leaves its
 * key out.
 */
namespace GameSparks.Api.Requests{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	using GameSparks.Api.Messages;
	
	/// <summary>
	/// Sends a LogEventRequest whose eventKey is SAVE_SEASON_ROUND_AI_RESULTS, carrying a round
	/// number and a results object; for example Set_ROUND(3).Set_RESULTS(data) yields eventKey,
	/// ROUND 3 and RESULTS set to data.
	/// </summary>
	public class LogEventRequest_SAVE_SEASON_ROUND_AI_RESULTS : GSTypedRequest<LogEventRequest_SAVE_SEASON_ROUND_AI_RESULTS, LogEventResponse>
	{
		/// <summary>
		/// The base constructor receives the request type name, which picks the plain event form
		/// rather than the challenge one.
		/// </summary>
		public LogEventRequest_SAVE_SEASON_ROUND_AI_RESULTS() : base("LogEventRequest")
		{
			// The event key is added before any setter can run, so every instance names its event
			// even if no parameter is set; changing this string changes which event the request
			// names.
			request.AddString("eventKey", "SAVE_SEASON_ROUND_AI_RESULTS");
		}
		
		/// <summary>
		/// Wraps the raw reply in LogEventResponse, the response type given as the base class's
		/// second type argument.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}	
		/// <summary>
		/// Parameter Name: ROUND
		/// </summary>
		public LogEventRequest_SAVE_SEASON_ROUND_AI_RESULTS Set_ROUND( long value )
		{
			// Stored as a number under the key ROUND, which must keep the spelling of the event's
			// parameter name.
			request.AddNumber("ROUND", value);
			return this;
		}
		/// <summary>
		/// Parameter Name: RESULTS
		/// </summary>
		public LogEventRequest_SAVE_SEASON_ROUND_AI_RESULTS Set_RESULTS( GSData value )
		{
			// RESULTS goes as a nested object, so the keys of the given GSData are sent inside it.
			request.AddObject("RESULTS", value);
			return this;
		}
	}
	
	/// <summary>
	/// The sender in this instance represents the person RECEIVING the request
	/// There can be only 1 sender.
	/// </summary>
	public class LogChallengeEventRequest_SAVE_SEASON_ROUND_AI_RESULTS : GSTypedRequest<LogChallengeEventRequest_SAVE_SEASON_ROUND_AI_RESULTS, LogChallengeEventResponse>
	{
		/// <summary>
		/// Same event and parameters as the class above, but sent as a LogChallengeEventRequest, so
		/// it is tied to a challenge named through SetChallengeInstanceId.
		/// </summary>
		public LogChallengeEventRequest_SAVE_SEASON_ROUND_AI_RESULTS() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "SAVE_SEASON_ROUND_AI_RESULTS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// Wraps the reply in LogChallengeEventResponse to match this class's second type
			// argument.
			return new LogChallengeEventResponse(response);
		}	

		public LogChallengeEventRequest_SAVE_SEASON_ROUND_AI_RESULTS SetChallengeInstanceId(string challengeInstanceId)
		{
			// The id goes in as a string under challengeInstanceId; nothing here checks it for
			// null or empty.
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Parameter Name: ROUND
		/// </summary>
		public LogChallengeEventRequest_SAVE_SEASON_ROUND_AI_RESULTS Set_ROUND( long value )
		{
			request.AddNumber("ROUND", value);
			return this;
		}
		/// <summary>
		/// Parameter Name: RESULTS
		/// </summary>
		public LogChallengeEventRequest_SAVE_SEASON_ROUND_AI_RESULTS Set_RESULTS( GSData value )
		{
			request.AddObject("RESULTS", value);
			return this;
		}
	}
	
	/// <summary>
	/// Logs SET_HIGHEST_LEAGUE with a single whole-number parameter, LEAGUE_NUMBER.
	/// </summary>
	public class LogEventRequest_SET_HIGHEST_LEAGUE : GSTypedRequest<LogEventRequest_SET_HIGHEST_LEAGUE, LogEventResponse>
	{
		public LogEventRequest_SET_HIGHEST_LEAGUE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "SET_HIGHEST_LEAGUE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}	
		/// <summary>
		/// Parameter Name: LEAGUE_NUMBER
		/// </summary>
		public LogEventRequest_SET_HIGHEST_LEAGUE Set_LEAGUE_NUMBER( long value )
		{
			// Any long is accepted; no bound is checked here.
			request.AddNumber("LEAGUE_NUMBER", value);
			return this;
		}
	}
	
	/// <summary>
	/// The sender in this instance represents the person RECEIVING the request
	/// There can be only 1 sender.
	/// </summary>
	public class LogChallengeEventRequest_SET_HIGHEST_LEAGUE : GSTypedRequest<LogChallengeEventRequest_SET_HIGHEST_LEAGUE, LogChallengeEventResponse>
	{
		/// <summary>
		/// Challenge form of SET_HIGHEST_LEAGUE, taking the challenge id as well as LEAGUE_NUMBER.
		/// </summary>
		public LogChallengeEventRequest_SET_HIGHEST_LEAGUE() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "SET_HIGHEST_LEAGUE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}	

		public LogChallengeEventRequest_SET_HIGHEST_LEAGUE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Parameter Name: LEAGUE_NUMBER
		/// </summary>
		public LogChallengeEventRequest_SET_HIGHEST_LEAGUE Set_LEAGUE_NUMBER( long value )
		{
			request.AddNumber("LEAGUE_NUMBER", value);
			return this;
		}
	}
	
	/// <summary>
	/// Logs UPDATE_SEASON_FIELD_VALUE; unlike the number-valued VALUE of UPDATE_SEASON_GAME_NUMBER
	/// and UPDATE_SEASON_ROUND, its VALUE is an object.
	/// </summary>
	public class LogEventRequest_UPDATE_SEASON_FIELD_VALUE : GSTypedRequest<LogEventRequest_UPDATE_SEASON_FIELD_VALUE, LogEventResponse>
	{
		public LogEventRequest_UPDATE_SEASON_FIELD_VALUE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "UPDATE_SEASON_FIELD_VALUE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}	
		/// <summary>
		/// Parameter Name: VALUE
		/// </summary>
		public LogEventRequest_UPDATE_SEASON_FIELD_VALUE Set_VALUE( GSData value )
		{
			// The whole GSData is sent under VALUE, so any structure the event needs must be built
			// into that object by the caller.
			request.AddObject("VALUE", value);
			return this;
		}
	}
	
	/// <summary>
	/// The sender in this instance represents the person RECEIVING the request
	/// There can be only 1 sender.
	/// </summary>
	public class LogChallengeEventRequest_UPDATE_SEASON_FIELD_VALUE : GSTypedRequest<LogChallengeEventRequest_UPDATE_SEASON_FIELD_VALUE, LogChallengeEventResponse>
	{
		/// <summary>
		/// Challenge form of UPDATE_SEASON_FIELD_VALUE, with the same object-valued VALUE plus the
		/// challenge id.
		/// </summary>
		public LogChallengeEventRequest_UPDATE_SEASON_FIELD_VALUE() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "UPDATE_SEASON_FIELD_VALUE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}	

		public LogChallengeEventRequest_UPDATE_SEASON_FIELD_VALUE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Parameter Name: VALUE
		/// </summary>
		public LogChallengeEventRequest_UPDATE_SEASON_FIELD_VALUE Set_VALUE( GSData value )
		{
			request.AddObject("VALUE", value);
			return this;
		}
	}
	
	/// <summary>
	/// Logs UPDATE_SEASON_GAME_NUMBER with VALUE as a number; for example Set_VALUE(4) sends VALUE
	/// 4 with that event key.
	/// </summary>
	public class LogEventRequest_UPDATE_SEASON_GAME_NUMBER : GSTypedRequest<LogEventRequest_UPDATE_SEASON_GAME_NUMBER, LogEventResponse>
	{
		public LogEventRequest_UPDATE_SEASON_GAME_NUMBER() : base("LogEventRequest")
		{
			request.AddString("eventKey", "UPDATE_SEASON_GAME_NUMBER");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}	
		/// <summary>
		/// Parameter Name: VALUE
		/// </summary>
		public LogEventRequest_UPDATE_SEASON_GAME_NUMBER Set_VALUE( long value )
		{
			request.AddNumber("VALUE", value);
			return this;
		}
	}
	
	/// <summary>
	/// The sender in this instance represents the person RECEIVING the request
	/// There can be only 1 sender.
	/// </summary>
	public class LogChallengeEventRequest_UPDATE_SEASON_GAME_NUMBER : GSTypedRequest<LogChallengeEventRequest_UPDATE_SEASON_GAME_NUMBER, LogChallengeEventResponse>
	{
		/// <summary>
		/// Challenge form of UPDATE_SEASON_GAME_NUMBER.
		/// </summary>
		public LogChallengeEventRequest_UPDATE_SEASON_GAME_NUMBER() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "UPDATE_SEASON_GAME_NUMBER");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}	

		public LogChallengeEventRequest_UPDATE_SEASON_GAME_NUMBER SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Parameter Name: VALUE
		/// </summary>
		public LogChallengeEventRequest_UPDATE_SEASON_GAME_NUMBER Set_VALUE( long value )
		{
			request.AddNumber("VALUE", value);
			return this;
		}
	}
	
	/// <summary>
	/// Logs UPDATE_SEASON_ROUND with a numeric VALUE; several events here use the same key name
	/// VALUE, so only the eventKey tells them apart.
	/// </summary>
	public class LogEventRequest_UPDATE_SEASON_ROUND : GSTypedRequest<LogEventRequest_UPDATE_SEASON_ROUND, LogEventResponse>
	{
		public LogEventRequest_UPDATE_SEASON_ROUND() : base("LogEventRequest")
		{
			request.AddString("eventKey", "UPDATE_SEASON_ROUND");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}	
		/// <summary>
		/// Parameter Name: VALUE
		/// </summary>
		public LogEventRequest_UPDATE_SEASON_ROUND Set_VALUE( long value )
		{
			request.AddNumber("VALUE", value);
			return this;
		}
	}
	
	/// <summary>
	/// The sender in this instance represents the person RECEIVING the request
	/// There can be only 1 sender.
	/// </summary>
	public class LogChallengeEventRequest_UPDATE_SEASON_ROUND : GSTypedRequest<LogChallengeEventRequest_UPDATE_SEASON_ROUND, LogChallengeEventResponse>
	{
		/// <summary>
		/// Challenge form of UPDATE_SEASON_ROUND with the same numeric VALUE.
		/// </summary>
		public LogChallengeEventRequest_UPDATE_SEASON_ROUND() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "UPDATE_SEASON_ROUND");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}	

		public LogChallengeEventRequest_UPDATE_SEASON_ROUND SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Parameter Name: VALUE
		/// </summary>
		public LogChallengeEventRequest_UPDATE_SEASON_ROUND Set_VALUE( long value )
		{
			request.AddNumber("VALUE", value);
			return this;
		}
	}
	
	/// <summary>
	/// Logs UPDATE_STARTING_PLAYERTYPE; VALUE is sent as a number, so the caller passes it as a
	/// long.
	/// </summary>
	public class LogEventRequest_UPDATE_STARTING_PLAYERTYPE : GSTypedRequest<LogEventRequest_UPDATE_STARTING_PLAYERTYPE, LogEventResponse>
	{
		public LogEventRequest_UPDATE_STARTING_PLAYERTYPE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "UPDATE_STARTING_PLAYERTYPE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}	
		/// <summary>
		/// Parameter Name: VALUE
		/// </summary>
		public LogEventRequest_UPDATE_STARTING_PLAYERTYPE Set_VALUE( long value )
		{
			request.AddNumber("VALUE", value);
			return this;
		}
	}
	
	/// <summary>
	/// The sender in this instance represents the person RECEIVING the request
	/// There can be only 1 sender.
	/// </summary>
	public class LogChallengeEventRequest_UPDATE_STARTING_PLAYERTYPE : GSTypedRequest<LogChallengeEventRequest_UPDATE_STARTING_PLAYERTYPE, LogChallengeEventResponse>
	{
		/// <summary>
		/// Challenge form of UPDATE_STARTING_PLAYERTYPE.
		/// </summary>
		public LogChallengeEventRequest_UPDATE_STARTING_PLAYERTYPE() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "UPDATE_STARTING_PLAYERTYPE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse(response);
		}	

		public LogChallengeEventRequest_UPDATE_STARTING_PLAYERTYPE SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		/// <summary>
		/// Parameter Name: VALUE
		/// </summary>
		public LogChallengeEventRequest_UPDATE_STARTING_PLAYERTYPE Set_VALUE( long value )
		{
			request.AddNumber("VALUE", value);
			return this;
		}
	}
	
	/// <summary>
	/// Logs GET_CURRENT_SEASON with no parameters, so the request holds only its eventKey; any data
	/// it yields comes back in the LogEventResponse.
	/// </summary>
	public class LogEventRequest_GET_CURRENT_SEASON : GSTypedRequest<LogEventRequest_GET_CURRENT_SEASON, LogEventResponse>
	{
		public LogEventRequest_GET_CURRENT_SEASON() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GET_CURRENT_SEASON");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}	
	}
	
	/// <summary>
	/// Like GET_CURRENT_SEASON, this takes no parameters and carries only the GET_HIGHEST_LEAGUE
	/// event key.
	/// </summary>
	public class LogEventRequest_GET_HIGHEST_LEAGUE : GSTypedRequest<LogEventRequest_GET_HIGHEST_LEAGUE, LogEventResponse>
	{
		public LogEventRequest_GET_HIGHEST_LEAGUE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GET_HIGHEST_LEAGUE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}	
	}
	
	/// <summary>
	/// Logs SAVE_SEASON_GAME_RESULT with three parameters, ROUND and GAME as numbers and
	/// RESULT_DATA as an object; for example Set_ROUND(2).Set_GAME(5).Set_RESULT_DATA(data) fills
	/// all three in one chain.
	/// </summary>
	public class LogEventRequest_SAVE_SEASON_GAME_RESULT : GSTypedRequest<LogEventRequest_SAVE_SEASON_GAME_RESULT, LogEventResponse>
	{
		public LogEventRequest_SAVE_SEASON_GAME_RESULT() : base("LogEventRequest")
		{
			request.AddString("eventKey", "SAVE_SEASON_GAME_RESULT");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}	
		/// <summary>
		/// Parameter Name: ROUND
		/// </summary>
		public LogEventRequest_SAVE_SEASON_GAME_RESULT Set_ROUND( long value )
		{
			request.AddNumber("ROUND", value);
			return this;
		}
		/// <summary>
		/// Parameter Name: GAME
		/// </summary>
		public LogEventRequest_SAVE_SEASON_GAME_RESULT Set_GAME( long value )
		{
			// GAME is a separate key from ROUND, so a round and game pair is sent as two numbers,
			// not one combined value.
			request.AddNumber("GAME", value);
			return this;
		}
		/// <summary>
		/// Parameter Name: RESULT_DATA
		/// </summary>
		public LogEventRequest_SAVE_SEASON_GAME_RESULT Set_RESULT_DATA( GSData value )
		{
			request.AddObject("RESULT_DATA", value);
			return this;
		}
	}
	
	/// <summary>
	/// Logs ABANDON_SEASON with one numeric VALUE.
	/// </summary>
	public class LogEventRequest_ABANDON_SEASON : GSTypedRequest<LogEventRequest_ABANDON_SEASON, LogEventResponse>
	{
		public LogEventRequest_ABANDON_SEASON() : base("LogEventRequest")
		{
			request.AddString("eventKey", "ABANDON_SEASON");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}	
		/// <summary>
		/// Parameter Name: VALUE
		/// </summary>
		public LogEventRequest_ABANDON_SEASON Set_VALUE( long value )
		{
			request.AddNumber("VALUE", value);
			return this;
		}
	}
	
	/// <summary>
	/// Logs GET_SEASON_FIELD_VALUE; the field is named by a string, while UPDATE_SEASON_FIELD_VALUE
	/// sends only an object VALUE with no separate name parameter.
	/// </summary>
	public class LogEventRequest_GET_SEASON_FIELD_VALUE : GSTypedRequest<LogEventRequest_GET_SEASON_FIELD_VALUE, LogEventResponse>
	{
		public LogEventRequest_GET_SEASON_FIELD_VALUE() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GET_SEASON_FIELD_VALUE");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}	
		/// <summary>
		/// Parameter Name: FIELD_NAME
		/// </summary>
		public LogEventRequest_GET_SEASON_FIELD_VALUE Set_FIELD_NAME( string value )
		{
			// A null or empty name is not rejected here.
			request.AddString("FIELD_NAME", value);
			return this;
		}
	}
	
	/// <summary>
	/// Logs GRANT_CURRENCY_1 with an AMOUNT; Set_AMOUNT(50) sends AMOUNT 50, and a negative long is
	/// not rejected on this side.
	/// </summary>
	public class LogEventRequest_GRANT_CURRENCY_1 : GSTypedRequest<LogEventRequest_GRANT_CURRENCY_1, LogEventResponse>
	{
		public LogEventRequest_GRANT_CURRENCY_1() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GRANT_CURRENCY_1");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}	
		/// <summary>
		/// Parameter Name: AMOUNT
		/// </summary>
		public LogEventRequest_GRANT_CURRENCY_1 Set_AMOUNT( long value )
		{
			request.AddNumber("AMOUNT", value);
			return this;
		}
	}
	
	/// <summary>
	/// Logs ADD_VIRTUAL_GOOD with a quantity and a string code; for example
	/// Set_QTY(1).Set_SHORT_CODE(code) sets both in one chain.
	/// </summary>
	public class LogEventRequest_ADD_VIRTUAL_GOOD : GSTypedRequest<LogEventRequest_ADD_VIRTUAL_GOOD, LogEventResponse>
	{
		public LogEventRequest_ADD_VIRTUAL_GOOD() : base("LogEventRequest")
		{
			request.AddString("eventKey", "ADD_VIRTUAL_GOOD");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse(response);
		}	
		/// <summary>
		/// Parameter Name: QTY
		/// </summary>
		public LogEventRequest_ADD_VIRTUAL_GOOD Set_QTY( long value )
		{
			// No check that QTY is positive is made here.
			request.AddNumber("QTY", value);
			return this;
		}
		/// <summary>
		/// Parameter Name: SHORT_CODE
		/// </summary>
		public LogEventRequest_ADD_VIRTUAL_GOOD Set_SHORT_CODE( string value )
		{
			request.AddString("SHORT_CODE", value);
			return this;
		}
	}
	
	/// <summary>
	/// Logs GET_PLAYER_VGOODS with no parameters; only the event key is sent.
	/// </summary>
	public class LogEventRequest_GET_PLAYER_VGOODS : GSTypedRequest<LogEventRequest_GET_PLAYER_VGOODS, LogEventResponse>
	{
		public LogEventRequest_GET_PLAYER_VGOODS() : base("LogEventRequest")
		{
			request.AddString("eventKey", "GET_PLAYER_VGOODS");
		}
		
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			// As in every plain event class here, the reply is wrapped in a LogEventResponse.
			return new LogEventResponse(response);
		}	
	}
}
