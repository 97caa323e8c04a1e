/*
 * Recognises the register's error code for opening a shift that is already open, so a repeated
 * open can be treated as already done.
 */
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    /// <summary>
    /// Расширения для методов открытия сессии <see cref="Api.Models.OpenSessionResponseModel"/>.
    /// </summary>
    internal static class OpenSessionExtensions
    {
        /// <summary>
        /// Проверка факта того, что сессия уже открыта.
        /// </summary>
        /// <param name="response">Ответ на запрос открытия сессии.</param>
        /// <returns>Возвращает <c>true</c>, если сессия уже открыта. В противном случает возвращается <c>false</c>.</returns>
        public static bool IsSessionAlreadyOpened(this ApiResponse<OpenSessionResponseModel> response)
        {
            // The comparison is exact and case-sensitive, and a null Code returns false.
            return response.Code == ApiErrors.ShiftMustBeClosed;
        }
    }
}
