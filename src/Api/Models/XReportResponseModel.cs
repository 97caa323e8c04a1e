namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	// ReSharper disable once ClassNeverInstantiated.Global
	using Newtonsoft.Json;

	/// <summary>
	/// X-report reply: the shift, the device clock in Unix seconds and the totals per receipt type.
	/// </summary>
	internal sealed class XReportResponseModel
	{
		[JsonProperty("shiftNumber")]
		public int ShiftNumber { get; set; }

		[JsonProperty("currentTime")]
		public long CurrentTime { get; set; }

		[JsonProperty("receiptsInfo")]
		public XReportReceiptsInfoModel[] ReceiptsInfo { get; set; }
	}
}
