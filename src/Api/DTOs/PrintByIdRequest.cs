/*
 * Request body that asks the device for a previously formed document, identified by the caller's
 * external ID.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.DTOs
{
	/// <summary>
	/// Запрос для повторной печати документа.
	/// </summary>
	internal sealed class PrintByIdRequest
	{
		[JsonProperty("formCode")]
		public string FormCode => "PRINT_FD_BY_EXTERNAL_ID";

		[JsonProperty("shouldPrintSlip")]
		public bool PrintSlip { get; set; }

		[JsonProperty("externalId")]
		public string ExternalId { get; set; }

		/// <summary>
		/// Slip printing is always requested as false here, whatever the settings say.
		/// </summary>
		public static PrintByIdRequest CreateFrom(string externalId)
		{
			return new PrintByIdRequest
			{
				PrintSlip = false,
				ExternalId = externalId
			};
		}
	}
}
