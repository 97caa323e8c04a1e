namespace Resto.Front.Api.TJValrilinPlugin.Helpers
{
	/// <summary>
	/// Расширения для цен.
	/// </summary>
	internal static class PriceExtension
	{
		/// <summary>
		/// Converts to minor units and truncates toward zero: 12.345 becomes 1234, and -1.239
		/// becomes -123.
		/// </summary>
		public static long ToLongPrice(this decimal price)
		{
			return (long)(price * 100);
		}
	}
}
