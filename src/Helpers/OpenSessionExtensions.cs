/*
 * Helpers for the shift-open call: fatal response codes, a test for the already-open case, and
 * mappers that write the device's document number, sign and online state into the host's result
 * and status. SHIFT_MUST_BE_CLOSED is not in the critical list and is detected by
 * IsSessionAlreadyOpened instead.
 */
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.DTOs;

namespace Resto.Front.Api.TJValrilinPlugin.Helpers
{
	/// <summary>
	/// Расширения для открытия сессии.
	/// </summary>
	internal static class OpenSessionExtensions
	{
		private static string[] CriticalErrors { get; } = new[]
		{
			"SHIFT_TOO_LONG",
			"CORE_IS_NOT_ACTIVATED",
			"CORE_IS_BLOCKED",
			"DATETIME_ERROR",
			"KEYS_ERROR",
			"FISCAL_MODULE_EXPIRED",
			"OUT_OF_PAPER",
			"OUT_OF_DISK_SPACE_ERROR",
			"INVALID_EXTERNAL_ID",
			"DUPLICATED_EXTERNAL_ID",
		};

		public static void SetSessionIsOpened(this CashRegisterStatus status)
		{
			// 1 marks the shift as open, mirroring the 0 used for closed.
			status.SessionStatus = 1;
		}

		/// <summary>
		/// This is the code the device returns when asked to open a shift while one is already
		/// open.
		/// </summary>
		public static bool IsSessionAlreadyOpened(this ApiResponse<OpenSessionResponseData> response)
		{
			return response.Code == "SHIFT_MUST_BE_CLOSED";
		}

		public static void ThrowIfUnsuccessful(this ApiResponse<OpenSessionResponseData> response)
		{
			response.ThrowIfUnsuccessful(CriticalErrors);
		}

		public static CashRegisterResult UpdateWith(this CashRegisterResult result, OpenSessionResponseData response)
		{
			result.DocumentNumber = response.FdNumber.ToIntWithCheckBounds(nameof(response.FdNumber));
			result.DocumentSign = response.Fpd;
			return result;
		}

		/// <summary>
		/// Unlike the close mapper, this leaves the shift number and taxpayer ID untouched.
		/// </summary>
		public static CashRegisterStatus UpdateWith(this CashRegisterStatus status, OpenSessionResponseData response)
		{
			status.SessionStatus = 1;
			status.IsOfdConnected = response.OnlineStatus;
			status.OfdDocumentNumber = response.FdNumber.ToIntWithCheckBounds(nameof(response.FdNumber));
			status.OfflineMode = !response.OnlineStatus;
			return status;
		}
	}
}
