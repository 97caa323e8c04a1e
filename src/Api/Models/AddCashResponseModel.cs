/*
 * Declares no fields, so any data in an add-cash reply is ignored.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    sealed class AddCashResponseModel
    {
    }
}
