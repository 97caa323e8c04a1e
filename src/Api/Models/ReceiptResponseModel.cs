/*
 * Reply to a RECEIPT request, holding the document number, the fpd string, the online flag, and
 * the shift and receipt numbers.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	// ReSharper disable once ClassNeverInstantiated.Global
	using Newtonsoft.Json;

	internal sealed class ReceiptResponseModel
	{
		[JsonProperty("fdNumber")]
		public long FdNumber { get; set; }

		[JsonProperty("fpd")]
		public string Fpd { get; set; }

		[JsonProperty("onlineStatus")]
		public bool OnlineStatus { get; set; }

		[JsonProperty("shiftNumber")]
		public long ShiftNumber { get; set; }

		[JsonProperty("receiptNumber")]
		public long ReceiptNumber { get; set; }
	}
}
