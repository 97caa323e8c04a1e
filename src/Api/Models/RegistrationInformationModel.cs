/*
 * Registration details nested in the device status reply. Commodity and tax codes arrive as string
 * arrays, alongside identifiers, version strings, the organisation name and addresses, and the
 * registration number. All fields are plain strings or string arrays, so no value is parsed or
 * checked here.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	// ReSharper disable once ClassNeverInstantiated.Global
	using Newtonsoft.Json;

	internal sealed class RegistrationInformationModel
	{
		[JsonProperty("commodityCode")]
		public string[] CommodityCode { get; set; }

		[JsonProperty("ein")]
		public string Ein { get; set; }

		[JsonProperty("ffdVersion")]
		public string FfdVersion { get; set; }

		/// <summary>
		/// Read from the reply, unlike the request models, whose formCode is a fixed getter.
		/// </summary>
		[JsonProperty("formCode")]
		public string FormCode { get; set; }

		[JsonProperty("inn")]
		public string Inn { get; set; }

		[JsonProperty("kktNumber")]
		public string KktNumber { get; set; }

		[JsonProperty("kktVersion")]
		public string KktVersion { get; set; }

		[JsonProperty("kpp")]
		public string Kpp { get; set; }

		[JsonProperty("merchantEin")]
		public string MerchantEin { get; set; }

		[JsonProperty("orgAddress")]
		public string OrgAddress { get; set; }

		[JsonProperty("orgName")]
		public string OrgName { get; set; }

		[JsonProperty("physicalAddress")]
		public string PhysicalAddress { get; set; }

		[JsonProperty("regNumber")]
		public string RegNumber { get; set; }

		[JsonProperty("taxCode")]
		public string[] TaxCode { get; set; }
	}
}
