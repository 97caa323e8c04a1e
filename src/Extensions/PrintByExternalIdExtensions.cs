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
        public static bool IsDocumentNotFound(this ApiResponse<PrintByIdReponseModel> response)
        {
            return response.Code == ApiErrors.DocumentNotFound;
        }
    }
}
