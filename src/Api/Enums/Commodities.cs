using Resto.Front.Api.Data.Device.Tasks;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Enums
{
	/// <summary>
	/// Признак предмета расчета позиции чека.
	/// </summary>
	internal static class Commodities
	{
		public const string Commodity = "COMMODITY";

		public const string MarkedCommodity = "MARKED_COMMODITY";

		/// <summary>
		/// A sale that carries a commodity mark is a marked commodity; any other sale is a plain
		/// commodity.
		/// </summary>
		public static string MapFrom(ChequeSale chequeSale) =>
			string.IsNullOrEmpty(chequeSale.CommodityMark) ? Commodity : MarkedCommodity;
	}
}
