/*
 * Request body for opening a shift, serialized with Newtonsoft.Json. CreateFrom takes the cashier
 * name from the open-session task and the slip flag from the settings.
 */
using Newtonsoft.Json;
using Resto.Front.Api.Data.Device.Tasks;

namespace Resto.Front.Api.TJValrilinPlugin.Api.DTOs
{
	/// <summary>
	/// Запрос для открытия сессии.
	/// </summary>
	internal sealed class OpenSessionRequest
	{
		[JsonProperty("formCode")]
		public string FormCode => "OPEN_SHIFT";
		
		[JsonProperty("shouldPrintSlip")]
		public bool PrintSlip { get; set; }

		[JsonProperty("cashier")]
		public string Cashier { get; set; }

		[JsonProperty("externalId")]
		public string ExternalId { get; set; }

		public static OpenSessionRequest CreateFrom(OpenSessionTask task, ValrilinSettings settings)
		{
			// ExternalId stays null when the task carries no Id.
			return new OpenSessionRequest
			{
				Cashier = task.CashierName,
				ExternalId = task.Id?.ToString(),
				PrintSlip = settings.PrintSlip.Value,
			};
		}
	}
}
