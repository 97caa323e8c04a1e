/*
 * Receives the device's status reply: clock values, blocking state and reason, and registration
 * data nested in RegistrationInformationModel. It also carries shift state, numbers and times, fn
 * number and lifetime, queue and exchange figures, cover and paper flags, network addresses,
 * uptime and identifying strings.
 */
namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	// ReSharper disable once ClassNeverInstantiated.Global
	using Newtonsoft.Json;

	internal sealed class DeviceStatusResponseModel
	{
		[JsonProperty("timestamp")]
		public long Timestamp { get; set; }

		[JsonProperty("localTime")]
		public string LocalTime { get; set; }

		/// <summary>
		/// The JSON key is blocked, while the property is named IsBlocked.
		/// </summary>
		[JsonProperty("blocked")]
		public bool IsBlocked { get; set; }

		[JsonProperty("reasonForBlocking")]
		public string ReasonForBlocking { get; set; }

		[JsonProperty("registered")]
		public bool Registered { get; set; }

		[JsonProperty("registrationInformation")]
		public RegistrationInformationModel RegistrationInformation { get; set; }

		/// <summary>
		/// A boolean; the shift number and times are carried in separate fields.
		/// </summary>
		[JsonProperty("shiftStatus")]
		public bool ShiftStatus { get; set; }

		[JsonProperty("serialNumber")]
		public string SerialNumber { get; set; }

		[JsonProperty("fdNumber")]
		public long FdNumber { get; set; }

		[JsonProperty("shiftNumber")]
		public long ShiftNumber { get; set; }

		[JsonProperty("shiftOpeningTime")]
		public long ShiftOpeningTime { get; set; }

		[JsonProperty("shiftExpirationTime")]
		public long ShiftExpirationTime { get; set; }

		[JsonProperty("fnNumber")]
		public string FnNumber { get; set; }

		/// <summary>
		/// FnLifetime and FnLifetimeInDays are two separate long values, and both come from the
		/// reply.
		/// </summary>
		[JsonProperty("fnLifetime")]
		public long FnLifetime { get; set; }

		[JsonProperty("queueCount")]
		public long QueueCount { get; set; }

		[JsonProperty("onlineStatus")]
		public bool OnlineStatus { get; set; }

		[JsonProperty("exchangeBalance")]
		public long ExchangeBalance { get; set; }

		/// <summary>
		/// The key is spelled isCoverOpenned to match the incoming JSON. Changing the attribute
		/// string would leave IsCoverOpened false on every reply.
		/// </summary>
		[JsonProperty("isCoverOpenned")]
		public bool IsCoverOpened { get; set; }

		[JsonProperty("isPaperPresent")]
		public bool IsPaperPresent { get; set; }

		[JsonProperty("macAddressEth0")]
		public string MacAddressEth0 { get; set; }

		[JsonProperty("macAddressWlan0")]
		public string MacAddressWlan0 { get; set; }

		/// <summary>
		/// Uptime arrives as a string, while UptimeInSeconds carries the numeric form.
		/// </summary>
		[JsonProperty("uptime")]
		public string Uptime { get; set; }

		[JsonProperty("uptimeInSeconds")]
		public long UptimeInSeconds { get; set; }

		[JsonProperty("fnLifetimeInDays")]
		public long FnLifetimeInDays { get; set; }

		[JsonProperty("model")]
		public string Model { get; set; }

		[JsonProperty("revision")]
		public string Revision { get; set; }

		[JsonProperty("terminalName")]
		public string TerminalName { get; set; }
	}
}
