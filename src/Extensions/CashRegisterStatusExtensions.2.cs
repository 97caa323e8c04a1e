/*
 * Writes device state onto a CashRegisterStatus: opening or closing the session, or any response
 * model or OperationData, overwrites the fields that source knows about. SessionStatus uses 1 for
 * an opened session and 0 for a closed one. OfflineMode is always the negation of the same
 * OnlineStatus that sets IsOfdConnected. The overloads that return the status allow chaining; the
 * device-status and correction overloads return nothing.
 */
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Helpers;
using Resto.Front.Api.TJValrilinPlugin.Models;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    internal static class CashRegisterStatusExtensions
    {
        public static void SetSessionIsOpened(this CashRegisterStatus status)
        {
            status.SessionStatus = 1;
        }

        public static void SetSessionIsClosed(this CashRegisterStatus status)
        {
            status.SessionStatus = 0;
        }

        public static CashRegisterStatus UpdateWith(this CashRegisterStatus status, CloseSessionResponseModel response)
        {
            // The shift number and taxpayer number come from the nested Report, so a response
            // without Report throws NullReferenceException here. The session is marked closed
            // whatever else the response holds.
            status.SessionNumber = CastUtils.ToIntWithBoundaryChecking(response.Report.ShiftNumber, nameof(response.Report.ShiftNumber));
            status.SessionStatus = 0;
            status.IsOfdConnected = response.OnlineStatus;
            status.OfdDocumentNumber = CastUtils.ToIntWithBoundaryChecking(response.FdNumber, nameof(response.FdNumber));
            status.OfdTaxpayerIdNumber = response.Report.Inn;
            status.OfflineMode = !response.OnlineStatus;
            return status;
        }

        public static void UpdateWith(this CashRegisterStatus status, DeviceStatusResponseModel response)
        {
            status.SerialNumber = response.SerialNumber;
            // These counters use plain int casts rather than CastUtils. The registration fields
            // become null when RegistrationInformation is missing.
            status.SessionNumber = (int)response.ShiftNumber;
            status.SessionStatus = response.ShiftStatus ? 1 : 0;
            status.IsOfdConnected = response.OnlineStatus;
            status.OfdBufferedDocuments = (int)response.QueueCount;
            status.OfdDocumentNumber = (int)response.FdNumber;
            status.OfdTaxpayerIdNumber = response.RegistrationInformation?.Inn;
            status.RegistrationNumber = response.RegistrationInformation?.RegNumber;
            status.OfdOrgName = response.RegistrationInformation?.OrgName;
            status.OfdSalesAddress = response.RegistrationInformation?.PhysicalAddress;
            // NearPaperEnd is set whenever no paper is present, and FiscalStorage mirrors
            // Registered.
            status.NearPaperEnd = !response.IsPaperPresent;
            status.FiscalStorage = response.Registered;
            status.OfflineMode = !response.OnlineStatus;
        }

        public static void UpdateWith(this CashRegisterStatus status, CorrectionReceiptResponseModel response)
        {
            // A correction receipt leaves SessionStatus untouched; only the shift, the document
            // number and the online fields are refreshed.
            status.SessionNumber = CastUtils.ToIntWithBoundaryChecking(response.ShiftNumber, nameof(response.ShiftNumber));
            status.IsOfdConnected = response.OnlineStatus;
            status.OfdDocumentNumber = CastUtils.ToIntWithBoundaryChecking(response.FdNumber, nameof(response.FdNumber));
            status.OfflineMode = !response.OnlineStatus;
        }

        public static CashRegisterStatus UpdateWith(this CashRegisterStatus status, OperationData data)
        {
            // A completed operation is taken to mean the session is open, so the status is forced
            // to 1 alongside the session and document number from OperationData.
            status.SessionStatus = 1;
            status.SessionNumber = data.Session;
            status.OfdDocumentNumber = data.DocumentNumber;
            return status;
        }

        public static CashRegisterStatus UpdateWith(this CashRegisterStatus status, OpenSessionResponseModel response)
        {
            status.SessionStatus = 1;
            status.IsOfdConnected = response.OnlineStatus;
            status.OfdDocumentNumber = CastUtils.ToIntWithBoundaryChecking(response.FdNumber, nameof(response.FdNumber));
            status.OfflineMode = !response.OnlineStatus;
            return status;
        }
    }
}
