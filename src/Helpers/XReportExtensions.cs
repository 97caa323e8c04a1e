/*
 * Checks an X-report response and copies its totals, shift number and device time into the host's
 * result.
 */
using System;
using System.Globalization;
using System.Linq;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.DTOs;

namespace Resto.Front.Api.TJValrilinPlugin.Helpers
{
	/// <summary>
	/// Расширения для Х-отчета.
	/// </summary>
	internal static class XReportExtensions
	{
		private static string[] CriticalErrors { get; } = new[]
		{
			"SHIFT_MUST_BE_OPENED",
			"CORE_IS_NOT_ACTIVATED",
			"DATETIME_ERROR",
			"KEYS_ERROR",
		};

		public static void ThrowIfUnsuccessful(this ApiResponse<XReportResponseData> response)
		{
			response.ThrowIfUnsuccessful(CriticalErrors);
		}

		public static CashRegisterResult UpdateWith(this CashRegisterResult result, XReportResponseData response)
		{
			result.CashSum = null;
			// Counter amounts are in hundredths and are divided by 100m: counters 1050 and 250
			// give 13.00. Each ReceiptTotalCounter must be present.
			result.TotalIncomeSum = response.ReceiptsInfo.Sum(r => r.ReceiptTotalCounter.Amount / 100m);
			result.Session = response.ShiftNumber;
			result.SaleNumber = null;
			// CurrentTime is read as Unix seconds and formatted with the invariant culture: 0
			// becomes "01/01/1970 00:00:00".
			result.RtcDateTime = DateTimeOffset
				.FromUnixTimeSeconds(response.CurrentTime)
				.DateTime
				.ToString(CultureInfo.InvariantCulture);
			return result;
		}
	}
}
