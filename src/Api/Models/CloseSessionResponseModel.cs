/*
 * Holds the reply to a shift-close request under Newtonsoft.Json keys: the fdNumber and fpd
 * values, an online status flag and the nested shift report.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    internal sealed class CloseSessionResponseModel
    {
        [JsonProperty("fdNumber")]
        public long FdNumber { get; set; }

        [JsonProperty("fpd")]
        public string Fpd { get; set; }

        [JsonProperty("onlineStatus")]
        public bool OnlineStatus { get; set; }

        [JsonProperty("report")]
        public CloseSessionReportModel Report { get; set; }
    }
}
