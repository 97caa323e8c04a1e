/*
 * One entry of a receipt request's customPrint list, carrying a placeholder, a type, a data string
 * and a long size.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	using Newtonsoft.Json;

	internal sealed class CustomPrintModel
	{
		[JsonProperty("placeholder")]
		public string Placeholder { get; set; }

		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("data")]
		public string Data { get; set; }

		[JsonProperty("size")]
		public long Size { get; set; }
	}
}
