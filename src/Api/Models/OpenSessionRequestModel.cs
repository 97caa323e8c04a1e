/*
 * Builds the OPEN_SHIFT request body from an open-session task. The cashier name and the task id
 * go in directly, and shouldPrintSlip comes from the settings' PrintSlip value.
 */
using Newtonsoft.Json;
using Resto.Front.Api.Data.Device.Tasks;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	using Helpers;

	internal sealed class OpenSessionRequestModel
	{
		[JsonProperty("formCode")]
		public string FormCode => "OPEN_SHIFT";

		[JsonProperty("shouldPrintSlip")]
		public bool PrintSlip { get; set; }

		[JsonProperty("cashier")]
		public string Cashier { get; set; }

		[JsonProperty("externalId")]
		public string ExternalId { get; set; }

		public static OpenSessionRequestModel CreateFrom(OpenSessionTask task, ValrilinSettings settings)
		{
			return new OpenSessionRequestModel
			{
				Cashier = task.CashierName,
				ExternalId = task.Id?.ToString(),
				PrintSlip = settings.PrintSlip.Value
			};
		}
	}
}
