/*
 * One entry of the taxes block, with a VAT code and its long sum per code.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	using Newtonsoft.Json;

	internal sealed class VatModel
	{
		[JsonProperty("vatCode")]
		public string VatCode { get; set; }

		[JsonProperty("vatSum")]
		public long VatSum { get; set; }
	}
}
