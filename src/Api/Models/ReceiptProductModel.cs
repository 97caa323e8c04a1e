/*
 * Turns one cheque sale into a receipt product line. It encodes the commodity mark, maps the
 * commodity, and derives the unit price from sum and quantity. The VAT code comes from the
 * settings, so every line gets the same code.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.TJValrilinPlugin.Api.Enums;
using Resto.Front.Api.TJValrilinPlugin.Helpers;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	internal sealed class ReceiptProductModel
	{
		[JsonProperty("code")]
		public string Code { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("price")]
		public long Price { get; set; }

		[JsonProperty("quantity")]
		public decimal Quantity { get; set; }

		[JsonProperty("commodity")]
		public string Commodity { get; set; }

		[JsonProperty("vatCode")]
		public string VatCode { get; set; }

		[JsonProperty("sum")]
		public long Sum { get; set; }

		public static ReceiptProductModel CreateFrom(ChequeSale chequeSale, ValrilinSettings settings)
		{
			// A null or empty mark yields a null code. Otherwise the mark's ASCII bytes are
			// Base64-encoded, and any non-ASCII character becomes '?' first.
			var code = string.IsNullOrEmpty(chequeSale.CommodityMark)
				? null
				: Convert.ToBase64String(Encoding.ASCII.GetBytes(chequeSale.CommodityMark));

			var commodity = Commodities.MapFrom(chequeSale);

			// A missing amount or sum is treated as 0.
			var quantity = chequeSale.Amount ?? 0;
			var sum = chequeSale.Sum.HasValue ? chequeSale.Sum.Value.ToLongPrice() : 0;
			// Division by a zero quantity is avoided by using 0. Otherwise the price is the
			// decimal quotient rounded by Math.Round's default banker's rounding, so sum 1000 over
			// quantity 3 gives 333.
			var price = quantity != 0 ? (long)Math.Round(sum / quantity) : 0;

			var model = new ReceiptProductModel
			{
				Code = code,
				Name = chequeSale.Name,
				Price = price,
				Quantity = quantity,
				Commodity = commodity,
				VatCode = settings.VatCode.Name,
				Sum = sum
			};
			return model;
		}
	}
}
