/*
 * Tells whether a print-by-id call returned the FD_NOT_FOUND code.
 */
using Resto.Front.Api.TJValrilinPlugin.Api.Models;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    internal static class PrintByExternalIdExtensions
    {
        public static bool IsDocumentNotFound(this ApiResponse<PrintByIdReponseModel> response)
        {
            return response.Code == "FD_NOT_FOUND";
        }
    }
}
