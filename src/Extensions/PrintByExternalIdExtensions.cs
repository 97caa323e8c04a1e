/*
 * Checks whether a lookup by external ID reported FD_NOT_FOUND, using ordinal case-sensitive ==,
 * unlike the case-insensitive checks in ApiErrors.
 */
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    internal static class PrintByExternalIdExtensions
    {
        /// <summary>
        /// Only these codes fail a reprint lookup; "not found" is handled by the caller as a reason
        /// to form a new receipt.
        /// </summary>
        private static string[] CriticalErrors { get; } = new[]
        {
            ApiErrors.CoreIsNotActivated,
            ApiErrors.CoreIsBlocked,
            ApiErrors.DatetimeError,
            ApiErrors.KeysError,
            ApiErrors.FiscalModuleExpired,
            ApiErrors.OutOfPaper,
        };

        public static bool IsDocumentNotFound(this ApiResponse<PrintByIdReponseModel> response)
        {
            return response.Code == ApiErrors.DocumentNotFound;
        }

        public static void ThrowIfErrors(this ApiResponse<PrintByIdReponseModel> response)
        {
            response.ThrowIfAnyOfSpecifiedErrors(CriticalErrors);
        }
    }
}
