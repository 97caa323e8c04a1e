/*
 * Request asking the device for its status. FormCode is fixed as DEVICE_STATUS, and Create always
 * sets shouldPrintSlip to false.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	using Newtonsoft.Json;

	internal sealed class DeviceStatusRequestModel
	{
		[JsonProperty("formCode")]
		public string FormCode => "DEVICE_STATUS";

		[JsonProperty("shouldPrintSlip")]
		public bool PrintSlip { get; set; }

		public static DeviceStatusRequestModel Create()
		{
			return new DeviceStatusRequestModel
			{
				PrintSlip = false
			};
		}
	}
}
