namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    /// <summary>
    /// Payload is empty; only rc and message matter.
    /// </summary>
    internal sealed class AddCashResponseModel
    {       
    }
}
