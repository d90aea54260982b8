// Stand-in for the GameSparks SDK's typed requests (GameSparks.Api.Requests), for the .NET build: each one
// fills its request data (sent as JSON by GS) and wraps the answer in its typed response.
using GameSparks.Core;
using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests
{
	public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
	{
		public LogEventRequest() : base("LogEventRequest") {}
		protected override GSTypedResponse BuildResponse(GSObject response) { return new LogEventResponse(response); }
		public LogEventRequest SetEventKey(string eventKey) { request.AddString("eventKey", eventKey); return this; }
		public LogEventRequest SetEventAttribute(string name, string value) { request.AddString(name, value); return this; }
		public LogEventRequest SetEventAttribute(string name, long value) { request.AddNumber(name, value); return this; }
		public LogEventRequest SetEventAttribute(string name, GSData value) { request.AddObject(name, value); return this; }
	}

	public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
	{
		public DeviceAuthenticationRequest() : base("DeviceAuthenticationRequest")
		{
			request.AddString("deviceId", "connect4-device").AddString("deviceOS", "ANDROID");
		}
		protected override GSTypedResponse BuildResponse(GSObject response) { return new AuthenticationResponse(response); }
		public DeviceAuthenticationRequest SetDisplayName(string displayName) { request.AddString("displayName", displayName); return this; }
	}

	public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
	{
		public AccountDetailsRequest() : base("AccountDetailsRequest") {}
		protected override GSTypedResponse BuildResponse(GSObject response) { return new AccountDetailsResponse(response); }
	}

	public class ListVirtualGoodsRequest : GSTypedRequest<ListVirtualGoodsRequest, ListVirtualGoodsResponse>
	{
		public ListVirtualGoodsRequest() : base("ListVirtualGoodsRequest") {}
		protected override GSTypedResponse BuildResponse(GSObject response) { return new ListVirtualGoodsResponse(response); }
	}

	public class BuyVirtualGoodsRequest : GSTypedRequest<BuyVirtualGoodsRequest, BuyVirtualGoodResponse>
	{
		public BuyVirtualGoodsRequest() : base("BuyVirtualGoodsRequest") {}
		protected override GSTypedResponse BuildResponse(GSObject response) { return new BuyVirtualGoodResponse(response); }
		public BuyVirtualGoodsRequest SetCurrencyType(long currencyType) { request.AddNumber("currencyType", currencyType); return this; }
		public BuyVirtualGoodsRequest SetQuantity(long quantity) { request.AddNumber("quantity", quantity); return this; }
		public BuyVirtualGoodsRequest SetShortCode(string shortCode) { request.AddString("shortCode", shortCode); return this; }
	}

	public class ConsumeVirtualGoodRequest : GSTypedRequest<ConsumeVirtualGoodRequest, ConsumeVirtualGoodResponse>
	{
		public ConsumeVirtualGoodRequest() : base("ConsumeVirtualGoodRequest") {}
		protected override GSTypedResponse BuildResponse(GSObject response) { return new ConsumeVirtualGoodResponse(response); }
		public ConsumeVirtualGoodRequest SetQuantity(long quantity) { request.AddNumber("quantity", quantity); return this; }
		public ConsumeVirtualGoodRequest SetShortCode(string shortCode) { request.AddString("shortCode", shortCode); return this; }
	}

	public class GetDownloadableRequest : GSTypedRequest<GetDownloadableRequest, GetDownloadableResponse>
	{
		public GetDownloadableRequest() : base("GetDownloadableRequest") {}
		protected override GSTypedResponse BuildResponse(GSObject response) { return new GetDownloadableResponse(response); }
		public GetDownloadableRequest SetShortCode(string shortCode) { request.AddString("shortCode", shortCode); return this; }
	}

	public class GetUploadUrlRequest : GSTypedRequest<GetUploadUrlRequest, UploadUrlResponse>
	{
		public GetUploadUrlRequest() : base("GetUploadUrlRequest") {}
		protected override GSTypedResponse BuildResponse(GSObject response) { return new UploadUrlResponse(response); }
	}

	public class GetUploadedRequest : GSTypedRequest<GetUploadedRequest, UploadedResponse>
	{
		public GetUploadedRequest() : base("GetUploadedRequest") {}
		protected override GSTypedResponse BuildResponse(GSObject response) { return new UploadedResponse(response); }
		public GetUploadedRequest SetUploadId(string uploadId) { request.AddString("uploadId", uploadId); return this; }
	}

	public class EndSessionRequest : GSTypedRequest<EndSessionRequest, EndSessionResponse>
	{
		public EndSessionRequest() : base("EndSessionRequest") {}
		protected override GSTypedResponse BuildResponse(GSObject response) { return new EndSessionResponse(response); }
	}
}
