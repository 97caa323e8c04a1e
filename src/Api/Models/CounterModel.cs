/*
 * Pairs a counter code with a decimal value, used in the increase and decrease counter lists.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	using Newtonsoft.Json;

	internal sealed class CounterModel
	{
		[JsonProperty("counterCode")]
		public long CounterCode { get; set; }

		[JsonProperty("value")]
		public decimal Value { get; set; }
	}
}
