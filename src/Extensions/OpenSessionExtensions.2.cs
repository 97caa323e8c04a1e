/*
 * Matches the error code saying a shift must be closed, which callers read as the session being
 * already open.
 */
using Resto.Front.Api.TJValrilinPlugin.Api.Models;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    internal static class OpenSessionExtensions
    {
        public static bool IsSessionAlreadyOpened(this ApiResponse<OpenSessionResponseModel> response)
        {
            return response.Code == "SHIFT_MUST_BE_CLOSED";
        }
    }
}
