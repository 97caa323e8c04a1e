/*
 * Request body for an X report. CreateDefault takes the slip flag from the settings and always
 * sends PrintZeroData as false.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	/// <summary>
	/// Запрос для получения X-отчета.
	/// </summary>
	internal sealed class XReportRequestModel
	{
		[JsonProperty("formCode")]
		public string FormCode => "GET_X_REPORT";
		
		[JsonProperty("shouldPrintSlip")]
		public bool PrintSlip { get; set; }

		[JsonProperty("printZeroData")]
		public bool PrintZeroData { get; set; }

		public static XReportRequestModel CreateDefault(ValrilinSettings settings)
		{
			return new XReportRequestModel
			{
				PrintSlip = settings.PrintSlip.Value,
				PrintZeroData = false
			};
		}
	}
}
