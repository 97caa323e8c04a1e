/*
 * Holds the per-receipt-type counters that an X-report reply reports. Each receipt type maps
 * to one totals object, which holds the overall amount, its cash and non-cash parts, the document
 * count, and one amount for each VAT category. Correction documents are marked by a flag instead
 * of having a separate model.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    sealed class XReportReceiptTotalCounterModel
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("isCorrection")]
        public bool IsCorrection { get; set; }

        /// <summary>
        /// All totals are long integers taken as sent by the device; nothing here converts their
        /// units or checks that cash plus nonCash equals amount.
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
