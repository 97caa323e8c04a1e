/*
 * Drawer timings nested in a receipt request. The plain int fields cannot be null, so an unset
 * value is sent as 0.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	using Newtonsoft.Json;

	internal sealed class OpenDrawerModel
	{
		[JsonProperty("onTimeout")]
		public int OnTimeout { get; set; }

		[JsonProperty("offTimeout")]
		public int OffTimeout { get; set; }

		[JsonProperty("onQuantity")]
		public int OnQuantity { get; set; }
	}
}
