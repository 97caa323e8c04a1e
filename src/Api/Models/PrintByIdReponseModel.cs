/*
 * Reply to a PRINT_FD_BY_EXTERNAL_ID request, holding the document number, the fpd string, and the
 * shift and receipt numbers.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	// ReSharper disable once ClassNeverInstantiated.Global
	using Newtonsoft.Json;

	internal sealed class PrintByIdReponseModel
	{
		[JsonProperty("fdNumber")]
		public long FdNumber { get; set; }

		[JsonProperty("fpd")]
		public string Fpd { get; set; }

		[JsonProperty("shiftNumber")]
		public long ShiftNumber { get; set; }

		[JsonProperty("receiptNumber")]
		public long ReceiptNumber { get; set; }
	}
}
