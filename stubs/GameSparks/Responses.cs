// Stand-in for the GameSparks SDK's typed responses (GameSparks.Api.Responses), for the .NET build: readers over
// the answer's JSON data.
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class LogEventResponse : GSTypedResponse { public LogEventResponse(GSData data) : base(data) {} }
	public class LogChallengeEventResponse : GSTypedResponse { public LogChallengeEventResponse(GSData data) : base(data) {} }
	public class ConsumeVirtualGoodResponse : GSTypedResponse { public ConsumeVirtualGoodResponse(GSData data) : base(data) {} }
	public class EndSessionResponse : GSTypedResponse { public EndSessionResponse(GSData data) : base(data) {} }

	public class AuthenticationResponse : GSTypedResponse
	{
		public AuthenticationResponse(GSData data) : base(data) {}
		public string AuthToken { get { return response.GetString("authToken"); } }
		public string DisplayName { get { return response.GetString("displayName"); } }
		public bool? NewPlayer { get { return response.GetBoolean("newPlayer"); } }
		public string UserId { get { return response.GetString("userId"); } }
	}

	public class AccountDetailsResponse : GSTypedResponse
	{
		public class _Location : GSTypedResponse
		{
			public _Location(GSData data) : base(data) {}
			public string Country { get { return response.GetString("country"); } }
		}

		public AccountDetailsResponse(GSData data) : base(data) {}
		public long? Currency1 { get { return response.GetLong("currency1"); } }
		public GSData VirtualGoods { get { return response.GetGSData("virtualGoods"); } }
		public _Location Location { get { var d = response.GetGSData("location"); return d == null ? null : new _Location(d); } }
	}

	public class ListVirtualGoodsResponse : GSTypedResponse
	{
		public class _VirtualGood : GSTypedResponse
		{
			public _VirtualGood(GSData data) : base(data) {}
			public string ShortCode { get { return response.GetString("shortCode"); } }
			public string Name { get { return response.GetString("name"); } }
			public string Description { get { return response.GetString("description"); } }
			public string Tags { get { return response.GetString("tags"); } }
			public long? Currency1Cost { get { return response.GetLong("currency1Cost"); } }
			public GSData PropertySet { get { return response.GetGSData("propertySet"); } }
		}

		public ListVirtualGoodsResponse(GSData data) : base(data) {}

		public List<_VirtualGood> VirtualGoods
		{
			get
			{
				var result = new List<_VirtualGood>();
				foreach(var item in response.GetGSDataList("virtualGoods") ?? new List<GSData>())
					result.Add(new _VirtualGood(item));
				return result;
			}
		}
	}

	public class BuyVirtualGoodResponse : GSTypedResponse
	{
		public class _Boughtitem : GSTypedResponse
		{
			public _Boughtitem(GSData data) : base(data) {}
			public string ShortCode { get { return response.GetString("shortCode"); } }
			public int? Quantity { get { return response.GetInt("quantity"); } }
		}

		public BuyVirtualGoodResponse(GSData data) : base(data) {}
		public long? CurrencyConsumed { get { return response.GetLong("currencyConsumed"); } }

		public List<_Boughtitem> BoughtItems
		{
			get
			{
				var result = new List<_Boughtitem>();
				foreach(var item in response.GetGSDataList("boughtItems") ?? new List<GSData>())
					result.Add(new _Boughtitem(item));
				return result;
			}
		}
	}

	public class GetDownloadableResponse : GSTypedResponse
	{
		public GetDownloadableResponse(GSData data) : base(data) {}
		public string Url { get { return response.GetString("url"); } }
	}

	public class UploadUrlResponse : GSTypedResponse
	{
		public UploadUrlResponse(GSData data) : base(data) {}
		public string Url { get { return response.GetString("url"); } }
	}

	public class UploadedResponse : GSTypedResponse
	{
		public UploadedResponse(GSData data) : base(data) {}
		public string Url { get { return response.GetString("url"); } }
	}
}
