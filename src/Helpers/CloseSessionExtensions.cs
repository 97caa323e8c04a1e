/*
 * Helpers for the shift-close call: the response codes treated as fatal, a test for the
 * already-closed case, and mappers that copy the close result into the host's result and register
 * status. SHIFT_MUST_BE_OPENED is not among the critical codes. It is detected separately by
 * IsSessionAlreadyClosed.
 */
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.DTOs;

namespace Resto.Front.Api.TJValrilinPlugin.Helpers
{
	/// <summary>
	/// Расширения для закрытия сессии.
	/// </summary>
	internal static class CloseSessionExtensions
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

		/// <summary>
		/// 0 marks the shift as closed. The open-session helpers use 1 for open.
		/// </summary>
		public static void SetSessionIsClosed(this CashRegisterStatus status)
		{
			status.SessionStatus = 0;
		}

		/// <summary>
		/// This is the code the device returns when asked to close a shift that is not open.
		/// </summary>
		public static bool IsSessionAlreadyClosed(this ApiResponse<CloseSessionResponseData> response)
		{
			return response.Code == "SHIFT_MUST_BE_OPENED";
		}

		public static void ThrowIfUnsuccessful(this ApiResponse<CloseSessionResponseData> response)
		{
			response.ThrowIfUnsuccessful(CriticalErrors);
		}

		public static CashRegisterResult UpdateWith(this CashRegisterResult result, CloseSessionResponseData response)
		{
			// FdNumber goes through a bounds-checked cast, so a value above int.MaxValue throws
			// DeviceException.
			result.DocumentNumber = response.FdNumber.ToIntWithCheckBounds(nameof(response.FdNumber));
			result.DocumentSign = response.Fpd;
			return result;
		}

		public static CashRegisterStatus UpdateWith(this CashRegisterStatus status, CloseSessionResponseData response)
		{
			// Requires Report to be present. Both shift number and FD number are narrowed with
			// bounds checks.
			status.SessionNumber = response.Report.ShiftNumber.ToIntWithCheckBounds(nameof(response.Report.ShiftNumber));
			status.SessionStatus = 0;
			status.IsOfdConnected = response.OnlineStatus;
			status.OfdDocumentNumber = response.FdNumber.ToIntWithCheckBounds(nameof(response.FdNumber));
			status.OfdTaxpayerIdNumber = response.Report.Inn;
			status.OfflineMode = !response.OnlineStatus;
			return status;
		}
	}
}
