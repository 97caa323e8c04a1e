/*
 * Pairs a receipt type string with its total counter model, both read from the reply's receiptType
 * and receiptTotalCounter keys.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	// ReSharper disable once ClassNeverInstantiated.Global
	using Newtonsoft.Json;

	internal sealed class XReportReceiptsInfoModel
	{
		[JsonProperty("receiptType")]
		public string ReceiptType { get; set; }

		[JsonProperty("receiptTotalCounter")]
		public XReportReceiptTotalCounterModel ReceiptTotalCounter { get; set; }
	}
}
