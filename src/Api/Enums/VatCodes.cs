using System.Collections.Generic;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Enums
{
	/// <summary>
	/// Коды ставок НДС, как их принимает касса, и их значения в процентах.
	/// </summary>
	internal static class VatCodes
	{
		public const string Standard = "STANDARD";

		public const string Reduced1 = "REDUCED1";

		public const string Reduced2 = "REDUCED2";

		public const string Reduced3 = "REDUCED3";

		public const string Reduced4 = "REDUCED4";

		public const string Zero = "ZERO";

		public const string Export = "EXPORT";

		/// <summary>
		/// Rates follow the labels of the VatCode* resources; the calculated rates 10/110 are the
		/// 10% share inside a sum. Zero-rated and exempt codes carry no VAT.
		/// </summary>
		private static readonly Dictionary<string, decimal> values = new Dictionary<string, decimal>
		{
			{ Standard, 20m },
			{ Reduced1, 10m },
			{ Reduced2, 7m },
			{ Reduced3, 10m },
			{ Reduced4, 10m },
			{ Zero, 0m },
			{ Export, 0m },
		};

		/// <summary>
		/// Ставка НДС в процентах для кода.
		/// </summary>
		public static decimal GetValue(string code) => values[code];
	}
}
