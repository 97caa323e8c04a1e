/*
 * Maps a device-status response onto the host's cash register status and lists the status codes
 * that are fatal.
 */
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.DTOs;

namespace Resto.Front.Api.TJValrilinPlugin.Helpers
{
	/// <summary>
	/// Расширения для получения состояния кассы.
	/// </summary>
	internal static class DeviceStatusExtensions
	{
		private static string[] CriticalErrors { get; } = new[]
		{
			"FISCAL_MODULE_ERROR",
			"PRINTER_IS_BUSY",
		};

		public static void ThrowIfUnsuccessful(this ApiResponse<DeviceStatusData> response)
		{
			response.ThrowIfUnsuccessful(CriticalErrors);
		}

		public static void UpdateWith(this CashRegisterStatus status, DeviceStatusData response)
		{
			status.SerialNumber = response.SerialNumber;
			// Unlike the other mappers, these casts are unchecked, so a long above int.MaxValue
			// wraps rather than throwing.
			status.SessionNumber = (int) response.ShiftNumber;
			// An open shift becomes 1 and a closed one 0, matching SetSessionIsOpened and
			// SetSessionIsClosed.
			status.SessionStatus = response.ShiftStatus ? 1 : 0;
			status.IsOfdConnected = response.OnlineStatus;
			status.OfdBufferedDocuments = (int) response.QueueCount;
			status.OfdDocumentNumber = (int) response.FdNumber;
			// When registration details are missing, all four related fields are set to null.
			status.OfdTaxpayerIdNumber = response.RegistrationInformation?.Inn;
			status.OfdKkmRegistrationNumber = response.RegistrationInformation?.RegNumber;
			status.OfdOrgName = response.RegistrationInformation?.OrgName;
			status.OfdSalesAddress = response.RegistrationInformation?.PhysicalAddress;
			// Near-paper-end is reported whenever the device says no paper is present.
			status.NearPaperEnd = !response.IsPaperPresent;
			status.FiscalStorage = response.Registered;
			status.OfflineMode = !response.OnlineStatus;
		}
	}
}
