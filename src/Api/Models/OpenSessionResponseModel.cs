/*
 * Reply to an OPEN_SHIFT request, holding the document number, the fpd string and the online flag.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	// ReSharper disable once ClassNeverInstantiated.Global
	using Newtonsoft.Json;

	internal sealed class OpenSessionResponseModel
	{
		[JsonProperty("fdNumber")]
		public long FdNumber { get; set; }

		[JsonProperty("fpd")]
		public string Fpd { get; set; }

		[JsonProperty("onlineStatus")]
		public bool OnlineStatus { get; set; }
	}
}
