/*
 * Maps one totals counter of the shift-close report through Newtonsoft.Json, each property bound
 * to the lowercase key in its attribute; CloseSessionReceiptsInfoModel nests it under
 * receiptTotalCounter.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    internal sealed class CloseSessionReceiptTotalCounterModel
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("isCorrection")]
        public bool IsCorrection { get; set; }

        /// <summary>
        /// Keys absent from the JSON leave these long fields at zero, so a missing total reads the
        /// same as a zero total.
        /// </summary>
        [JsonProperty("amount")]
        public long Amount { get; set; }

        [JsonProperty("cash")]
        public long Cash { get; set; }

        [JsonProperty("nonCash")]
        public long NonCash { get; set; }

        [JsonProperty("count")]
        public long Count { get; set; }

        [JsonProperty("vatStandard")]
        public long VatStandard { get; set; }

        [JsonProperty("vatReduced1")]
        public long VatReduced1 { get; set; }

        [JsonProperty("vatReduced2")]
        public long VatReduced2 { get; set; }

        [JsonProperty("vatZeroTaxExport")]
        public long VatZeroTaxExport { get; set; }

        [JsonProperty("vatZeroTax")]
        public long VatZeroTax { get; set; }
    }
}
