/*
 * The envelope every device reply is parsed into: the result code "rc", a typed "data" payload,
 * and an optional "message" that error texts append.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    /// <summary>
    /// Envelope of every response: rc is the result code, and data is null when the device sends
    /// none.
    /// </summary>
    class ApiResponse<TData>
    {
        [JsonProperty("rc")]
        public string Code { get; set; }

        [JsonProperty("data")]
        public TData Data { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
