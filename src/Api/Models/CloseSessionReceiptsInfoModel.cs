/*
 * Pairs a receipt type string with its totals counter; CloseSessionReportModel holds arrays of
 * these pairs.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    internal sealed class CloseSessionReceiptsInfoModel
    {
        [JsonProperty("receiptType")]
        public string ReceiptType { get; set; }

        [JsonProperty("receiptTotalCounter")]
        public CloseSessionReceiptTotalCounterModel ReceiptTotalCounter { get; set; }
    }
}
