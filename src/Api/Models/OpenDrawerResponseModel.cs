/*
 * Type for the open-drawer reply. It declares no properties, so nothing from the reply is mapped
 * into it.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	internal sealed class OpenDrawerResponseModel { }
}
