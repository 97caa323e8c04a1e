/*
 * Builds the taxes block from already converted product lines. Only when the tax type name is
 * GENERAL are products grouped by VAT code and their sums totalled. Each total is then turned into
 * a VAT amount through MoneyUtils with the code's value from VatCodes.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Resto.Front.Api.TJValrilinPlugin.Api.Enums;
using Resto.Front.Api.TJValrilinPlugin.Helpers;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	internal sealed class ReceiptTaxesModel
	{
		/// <summary>
		/// Общая СН
		/// </summary>
		[JsonProperty("vats")]
		public List<VatModel> Vats { get; set; }

		public static ReceiptTaxesModel CreateFrom(IEnumerable<ReceiptProductModel> products, ValrilinSettings settings)
		{
			var model = new ReceiptTaxesModel();

			// For any other tax type, Vats stays null.
			if (settings.TaxType.Name == "GENERAL")
			{
				// Lines sharing a code collapse into one entry. For example, two lines with the
				// same code and sums 500 and 300 become a single VatModel computed from 800.
				model.Vats = products
					.GroupBy(p => p.VatCode)
					.Select(g => new
					{
						VatCode = g.Key,
						Sum = g.Sum(p => p.Sum),  // СтоимостьПозиции
						VatValue = VatCodes.GetValue(g.Key)
					})
					.Select(x => new VatModel
					{
						VatCode = x.VatCode,
						VatSum = MoneyUtils.CalculateVatSum(x.Sum, x.VatValue)  // СуммаНДС в копейках
					}).ToList();
			}

			return model;
		}
	}
}
