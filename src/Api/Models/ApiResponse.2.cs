using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    /// <summary>
    /// Envelope of every response: rc is the result code, and data is null when the device sends
    /// none.
    /// </summary>
    internal class ApiResponse<TData>
    {
        [JsonProperty("rc")]
        public string Code { get; set; }

        [JsonProperty("data")]
        public TData Data { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
