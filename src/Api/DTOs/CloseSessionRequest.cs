/*
 * Request body for closing a shift on the device, serialized with Newtonsoft.Json. CreateFrom
 * fills it from a Z-report task, the cashier and the plugin settings. The form code comes from a
 * fixed getter and cannot be set.
 */
using Newtonsoft.Json;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Security;

namespace Resto.Front.Api.TJValrilinPlugin.Api.DTOs
{
	/// <summary>
	/// Запрос для закрытия сессии.
	/// </summary>
	internal sealed class CloseSessionRequest
	{
		[JsonProperty("formCode")]
		public string FormCode => "CLOSE_SHIFT";
		
		[JsonProperty("shouldPrintSlip")]
		public bool PrintSlip { get; set; }

		[JsonProperty("cashier")]
		public string Cashier { get; set; }

		[JsonProperty("externalId")]
		public string ExternalId { get; set; }

		[JsonProperty("customMessage")]
		public string CustomMessage { get; set; }

		[JsonProperty("printZeroData")]
		public bool PrintZeroData { get; set; }

		/// <summary>
		/// ExternalId is null when the task has no Id. PrintZeroData is always sent as false, and
		/// CustomMessage is left unset.
		/// </summary>
		public static CloseSessionRequest CreateFrom(
			ZReportTask task,
			IUser cashier,
			ValrilinSettings settings)
		{
			return new CloseSessionRequest
			{
				Cashier = cashier.Name,
				ExternalId = task.Id?.ToString(),
				PrintSlip = settings.PrintSlip.Value,
				PrintZeroData = false
			};
		}
	}
}
