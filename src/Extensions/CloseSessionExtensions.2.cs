/*
 * Matches the error code saying a shift must be open, which callers read as the session being
 * already closed.
 */
using Resto.Front.Api.TJValrilinPlugin.Api.Models;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    internal static class CloseSessionExtensions
    {
        public static bool IsSessionAlreadyClosed(this ApiResponse<CloseSessionResponseModel> response)
        {
            return response.Code == "SHIFT_MUST_BE_OPENED";
        }
    }
}
