/*
 * Describes the report block nested under the report key of CloseSessionResponseModel: identifying
 * strings, the cashier, time and shift number, receipt counts, and two arrays of per-type totals,
 * one for ordinary receipts and one for correction receipts.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    internal sealed class CloseSessionReportModel
    {
        [JsonProperty("inn")]
        public string Inn { get; set; }

        [JsonProperty("ein")]
        public string Ein { get; set; }

        [JsonProperty("kpp")]
        public string Kpp { get; set; }

        [JsonProperty("cashier")]
        public string Cashier { get; set; }

        [JsonProperty("currentTime")]
        public long CurrentTime { get; set; }

        [JsonProperty("shiftNumber")]
        public long ShiftNumber { get; set; }

        [JsonProperty("kku")]
        public string Kku { get; set; }

        [JsonProperty("totalReceiptCount")]
        public int TotalReceiptCount { get; set; }

        [JsonProperty("totalCorrectionReceiptCount")]
        public int TotalCorrectionReceiptCount { get; set; }

        /// <summary>
        /// Either array stays null when its key is absent from the JSON, so readers must check
        /// before iterating.
        /// </summary>
        [JsonProperty("receiptsInfo")]
        public CloseSessionReceiptsInfoModel[] ReceiptsInfo { get; set; }

        [JsonProperty("receiptsCorrectionInfo")]
        public CloseSessionReceiptsInfoModel[] ReceiptsCorrectionInfo { get; set; }
    }
}
