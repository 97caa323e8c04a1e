/*
 * Request body asking the device for its status: the fixed form code plus the slip-printing flag.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.DTOs
{
	/// <summary>
	/// Запрос для получения состояния.
	/// </summary>
	internal sealed class DeviceStatusRequest
	{
		[JsonProperty("formCode")]
		public string FormCode => "DEVICE_STATUS";

		[JsonProperty("shouldPrintSlip")]
		public bool PrintSlip { get; set; }
	}
}
