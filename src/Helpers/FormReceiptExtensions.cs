/*
 * Helpers around forming a receipt and recovering a document: the codes that abort a receipt, and
 * mappers along the path from device response to OperationData to the host's result and status.
 * Every long taken from a response is narrowed to int with a bounds-checked cast, so an
 * out-of-range number throws DeviceException.
 */
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.DTOs;

namespace Resto.Front.Api.TJValrilinPlugin.Helpers
{
	/// <summary>
	/// Расширения для формирования документа.
	/// </summary>
	internal static class FormReceiptExtensions
	{
		/// <summary>
		/// Unlike the session helpers, SHIFT_MUST_BE_OPENED is fatal here: a receipt request
		/// against a closed shift throws.
		/// </summary>
		private static string[] CriticalErrors { get; } = new[]
		{
			"CORE_IS_NOT_ACTIVATED",
			"CORE_IS_BLOCKED",
			"SHIFT_MUST_BE_OPENED",
			"SHIFT_TOO_LONG",
			"DATETIME_ERROR",
			"KEYS_ERROR",
			"FISCAL_MODULE_EXPIRED",
			"FISCAL_MODULE_ERROR",
			"INVALID_CONSUMER_CONTACT",
			"INVALID_COSTOM_MESSAGE",
			"INVALID_BANK_RRN",
			"INVALID_PRODUCT_CODE",
			"RECEIPT_SUM_TOO_HIGH",
			"OUT_OF_PAPER",
			"CASH_NOT_ENOUGH",
			"DOCUMENT_SIZE_EXCEEDED",
			"PRINTER_IS_BUSY",
		};

		public static void ThrowIfUnsuccessful(this ApiResponse<ReceiptData> response)
		{
			response.ThrowIfUnsuccessful(CriticalErrors);
		}

		/// <summary>
		/// A formed document implies an open shift. The status is set to 1 and takes its shift and
		/// document numbers from the stored operation.
		/// </summary>
		public static CashRegisterStatus UpdateWith(this CashRegisterStatus status, OperationData data)
		{
			status.SessionStatus = 1;
			status.SessionNumber = data.Session;
			status.OfdDocumentNumber = data.DocumentNumber;
			return status;
		}

		/// <summary>
		/// The response's FD number, receipt number, sign and shift are copied in, then later
		/// passed on by the CashRegisterResult overload.
		/// </summary>
		public static OperationData UpdateWith(this OperationData data, ReceiptData response)
		{
			data.DocumentNumber = response.FdNumber.ToIntWithCheckBounds(nameof(response.FdNumber));
			data.SaleNumber = response.ReceiptNumber.ToIntWithCheckBounds(nameof(response.ReceiptNumber));
			data.DocumentSign = response.Fpd;
			data.Session = response.ShiftNumber.ToIntWithCheckBounds(nameof(response.ShiftNumber));
			return data;
		}

		/// <summary>
		/// The print-by-ID response is mapped exactly like a fresh receipt, so a document recovered
		/// from the device fills OperationData the same way.
		/// </summary>
		public static OperationData UpdateWith(this OperationData data, PrintByIdData response)
		{
			data.DocumentNumber = response.FdNumber.ToIntWithCheckBounds(nameof(response.FdNumber));
			data.SaleNumber = response.ReceiptNumber.ToIntWithCheckBounds(nameof(response.ReceiptNumber));
			data.DocumentSign = response.Fpd;
			data.Session = response.ShiftNumber.ToIntWithCheckBounds(nameof(response.ShiftNumber));
			return data;
		}

		public static CashRegisterResult UpdateWith(this CashRegisterResult result, OperationData data)
		{
			result.Session = data.Session;
			result.DocumentNumber = data.DocumentNumber;
			result.SaleNumber = data.SaleNumber;
			result.DocumentSign = data.DocumentSign;
			return result;
		}
	}
}
