/*
 * Declares no fields, so any data in an add-cash reply is ignored.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    /// <summary>
    /// Payload is empty; only rc and message matter.
    /// </summary>
    sealed class AddCashResponseModel
    {
    }
}
