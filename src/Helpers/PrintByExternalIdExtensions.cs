/*
 * Helpers for looking up a document by external ID. FD_NOT_FOUND counts as a plain miss, and only
 * the listed codes throw.
 */
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.DTOs;

namespace Resto.Front.Api.TJValrilinPlugin.Helpers
{
	/// <summary>
	/// Расширения для повторной печати документа.
	/// </summary>
	internal static class PrintByExternalIdExtensions
	{
		private static string[] CriticalErrors { get; } = new[]
		{
			"CORE_IS_NOT_ACTIVATED",
			"CORE_IS_BLOCKED",
			"DATETIME_ERROR",
			"KEYS_ERROR",
			"FISCAL_MODULE_EXPIRED",
			"OUT_OF_PAPER",
		};

		public static bool IsDocumentNotFound(this ApiResponse<PrintByIdData> response)
		{
			return response.Code == "FD_NOT_FOUND";
		}

		/// <summary>
		/// Uses the critical-only check, so a failure code outside the list does not throw here.
		/// </summary>
		public static void ThrowIfErrors(this ApiResponse<PrintByIdData> response)
		{
			response.ThrowIfErrors(CriticalErrors);
		}
	}
}
