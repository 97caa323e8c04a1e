/*
 * Applies register responses to the front's CashRegisterStatus, with one UpdateWith overload per
 * response kind and two setters for the session flag. The flag is kept as 1 for an open session
 * and 0 for a closed one. Each overload writes only the fields its response carries and leaves the
 * rest as they were, so the status is built up across calls. A correction receipt, for example,
 * updates numbers and connectivity but not the session flag. Wherever OnlineStatus is read,
 * OfflineMode is written as its inverse.
 */
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Helpers;
using Resto.Front.Api.TJValrilinPlugin.Models;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    /// <summary>
    /// Методы расширений для типа <see cref="CashRegisterStatus"/>.
    /// </summary>
    internal static class CashRegisterStatusExtensions
    {
        /// <summary>
        /// These are the values stored in SessionStatus; every method here writes one of these two
        /// and never any other number.
        /// </summary>
        private const int SessionOpened = 1;
        private const int SessionNotOpened = 0;

        /// <summary>
        /// Обновляет статус, указывая, что сессия открыта.
        /// </summary>
        public static void SetSessionIsOpened(this CashRegisterStatus status)
        {
            status.SessionStatus = SessionOpened;
        }

        /// <summary>
        /// Обновляет статус, указывая, что сессия закрыта.
        /// </summary>
        public static void SetSessionIsClosed(this CashRegisterStatus status)
        {
            status.SessionStatus = SessionNotOpened;
        }

        /// <summary>
        /// Обновить модель, заполнив данными из ответа сервиса.
        /// </summary>
        /// <param name="status">Модель.</param>
        /// <param name="response">Данные с ответом сервиса.</param>
        /// <returns>Возвращает модель с обновленным статусом.</returns>
        public static CashRegisterStatus UpdateWith(
            this CashRegisterStatus status, CloseSessionResponseModel response)
        {
            // Close responses carry the shift number and taxpayer number inside Report. The shift
            // number is narrowed first, so an out-of-range value throws before any field is
            // written.
            status.SessionNumber = response.Report.ShiftNumber.ToIntWithBoundaryChecking(nameof(response.Report.ShiftNumber));
            status.SessionStatus = SessionNotOpened;
            status.IsOfdConnected = response.OnlineStatus;
            // FdNumber is narrowed after earlier fields are already set, so an overflow here
            // leaves the status partly updated.
            status.OfdDocumentNumber = response.FdNumber.ToIntWithBoundaryChecking(nameof(response.FdNumber));
            status.OfdTaxpayerIdNumber = response.Report.Inn;
            status.OfflineMode = response.OnlineStatus == false;

            return status;
        }

        /// <summary>
        /// Обновить модель, заполнив данными из ответа сервиса.
        /// </summary>
        /// <param name="status">Модель.</param>
        /// <param name="response">Данные с ответом сервиса.</param>
        public static void UpdateWith(
            this CashRegisterStatus status, DeviceStatusResponseModel response)
        {
            // A full status poll is the only source here of serial number, registration details
            // and paper state. When RegistrationInformation is missing, the four fields taken from
            // it become null.
            status.SerialNumber = response.SerialNumber;
            status.SessionNumber = (int)response.ShiftNumber;
            status.SessionStatus = response.ShiftStatus ? SessionOpened : SessionNotOpened;
            status.IsOfdConnected = response.OnlineStatus;
            status.OfdBufferedDocuments = (int)response.QueueCount;
            status.OfdDocumentNumber = (int)response.FdNumber;
            status.OfdTaxpayerIdNumber = response.RegistrationInformation?.Inn;
            status.RegistrationNumber = response.RegistrationInformation?.RegNumber;
            status.OfdOrgName = response.RegistrationInformation?.OrgName;
            status.OfdSalesAddress = response.RegistrationInformation?.PhysicalAddress;
            // NearPaperEnd is raised whenever the register reports that no paper is present.
            status.NearPaperEnd = response.IsPaperPresent == false;
            status.FiscalStorage = response.Registered;
            status.OfflineMode = response.OnlineStatus == false;
        }

        /// <summary>
        /// Обновить модель, заполнив данными из ответа сервиса.
        /// </summary>
        /// <param name="status">Модель.</param>
        /// <param name="response">Данные с ответом сервиса.</param>
        public static void UpdateWith(
            this CashRegisterStatus status, CorrectionReceiptResponseModel response)
        {
            status.SessionNumber = response.ShiftNumber.ToIntWithBoundaryChecking(nameof(response.ShiftNumber));
            status.IsOfdConnected = response.OnlineStatus;
            status.OfdDocumentNumber = response.FdNumber.ToIntWithBoundaryChecking(nameof(response.FdNumber));
            status.OfflineMode = response.OnlineStatus == false;
        }

        /// <summary>
        /// Обновить модель, заполнив данными из ответа сервиса.
        /// </summary>
        /// <param name="status">Модель.</param>
        /// <param name="data">Данные результата операции.</param>
        /// <returns>Возвращает модель с обновленным статусом.</returns>
        public static CashRegisterStatus UpdateWith(this CashRegisterStatus status, OperationData data)
        {
            // Any completed operation implies an open shift, so the flag is set to open
            // unconditionally. Session and document numbers are copied as nullable values, so
            // nulls clear them.
            status.SessionStatus = SessionOpened;
            status.SessionNumber = data.Session;
            status.OfdDocumentNumber = data.DocumentNumber;

            return status;
        }

        /// <summary>
        /// Обновить модель, заполнив данными из ответа сервиса.
        /// </summary>
        /// <param name="status">Модель.</param>
        /// <param name="response">Данные с ответом сервиса.</param>
        /// <returns>Возвращает модель с обновленным статусом.</returns>
        public static CashRegisterStatus UpdateWith(
            this CashRegisterStatus status, OpenSessionResponseModel response)
        {
            // Open responses carry no shift number here, so SessionNumber keeps its previous
            // value.
            status.SessionStatus = SessionOpened;
            status.IsOfdConnected = response.OnlineStatus;
            status.OfdDocumentNumber = response.FdNumber.ToIntWithBoundaryChecking(nameof(response.FdNumber));
            status.OfflineMode = response.OnlineStatus == false;
            return status;
        }
    }
}
