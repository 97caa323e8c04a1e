/*
 * Recognises the register's error code for closing a shift that is not open, so a repeated close
 * can be treated as already done.
 */
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    /// <summary>
    /// Расширения для методов закрытия сессии <see cref="Api.Models.CloseSessionResponseModel"/>.
    /// </summary>
    internal static class CloseSessionExtensions
    {
        /// <summary>
        /// Проверка факта того, что сессия уже закрыта.
        /// </summary>
        /// <param name="response">Ответ на запрос закрытия сессии.</param>
        /// <returns>Возвращает <c>true</c>, если сессия уже закрыта. В противном случает возвращается <c>false</c>.</returns>
        public static bool IsSessionAlreadyClosed(this ApiResponse<CloseSessionResponseModel> response)
        {
            // The comparison is exact and case-sensitive, and a null Code returns false.
            return response.Code == ApiErrors.ShiftMustBeOpened;
        }
    }
}
