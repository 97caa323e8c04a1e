/*
 * Asks the device to print a document looked up by its external id. CreateFrom copies the given id
 * unchanged and always sets shouldPrintSlip to false.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	// ReSharper disable once ClassNeverInstantiated.Global
	using Newtonsoft.Json;

	internal sealed class PrintByIdRequestModel
	{
		[JsonProperty("formCode")]
		public string FormCode => "PRINT_FD_BY_EXTERNAL_ID";

		[JsonProperty("shouldPrintSlip")]
		public bool PrintSlip { get; set; }

		[JsonProperty("externalId")]
		public string ExternalId { get; set; }

		public static PrintByIdRequestModel CreateFrom(string externalId)
		{
			return new PrintByIdRequestModel
			{
				PrintSlip = false, 
				ExternalId = externalId
			};
		}
	}
}
