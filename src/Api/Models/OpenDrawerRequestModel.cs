/*
 * Standalone OPEN_DRAWER request. Create leaves OnTimeout, OffTimeout and OnQuantity null, unlike
 * the nested OpenDrawerModel, whose ints cannot be null.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	internal sealed class OpenDrawerRequestModel
	{
		[JsonProperty("formCode")]
		public string FormCode => "OPEN_DRAWER";

		[JsonProperty("onTimeout")]
		public int? OnTimeout { get; set; }

		[JsonProperty("offTimeout")]
		public int? OffTimeout { get; set; }

		[JsonProperty("onQuantity")]
		public int? OnQuantity { get; set; }

		public static OpenDrawerRequestModel Create() => new OpenDrawerRequestModel();
	}
}
