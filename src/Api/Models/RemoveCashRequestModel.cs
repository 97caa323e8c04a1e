/*
 * Builds the REMOVE_CASH request from a pay-out task. The task Sum passes through ToLongPrice to
 * become removeAmount, and shouldPrintSlip comes from the settings' PrintSlip value.
 */
using Newtonsoft.Json;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.TJValrilinPlugin.Helpers;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	internal sealed class RemoveCashRequestModel
	{
		[JsonProperty("formCode")]
		public string FormCode => "REMOVE_CASH";

		[JsonProperty("shouldPrintSlip")]
		public bool PrintSlip { get; set; }

		[JsonProperty("removeAmount")]
		public long RemoveAmount { get; set; }

		public static RemoveCashRequestModel CreateFrom(PayOutTask task, ValrilinSettings settings)
		{
			return new RemoveCashRequestModel
			{
				RemoveAmount = task.Sum.ToLongPrice(),
				PrintSlip = settings.PrintSlip.Value
			};
		}
	}
}
