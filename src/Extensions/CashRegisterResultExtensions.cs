/*
 * Copies fields from register responses into the front's CashRegisterResult, with one overload per
 * response type. Each overload changes the same instance and returns it, so calls can be chained.
 * Session open and close responses and correction receipts supply the fiscal document number and
 * sign. Operation data adds session and sale numbers, and the X report supplies shift totals and
 * the register clock.
 */
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Helpers;
using Resto.Front.Api.TJValrilinPlugin.Models;
using System;
using System.Globalization;
using System.Linq;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    /// <summary>
    /// Методы расширений для типа <see cref="CashRegisterResult"/>.
    /// </summary>
    internal static class CashRegisterResultExtensions
    {
        /// <summary>
        /// Обновить модель, заполнив данными из ответа сервиса.
        /// </summary>
        /// <param name="result">Модель.</param>
        /// <param name="response">Данные с ответом сервиса.</param>
        /// <returns>Возвращает модель с обновленным статусом.</returns>
        public static CashRegisterResult UpdateWith(
            this CashRegisterResult result, CloseSessionResponseModel response)
        {
            result.DocumentNumber = response.FdNumber.ToString();
            result.DocumentSign = response.Fpd;
            return result;
        }

        /// <summary>
        /// Обновить модель, заполнив данными из ответа сервиса.
        /// </summary>
        /// <param name="result">Модель.</param>
        /// <param name="response">Данные с ответом сервиса.</param>
        /// <returns>Возвращает модель с обновленным статусом.</returns>
        public static CashRegisterResult UpdateWith(
            this CashRegisterResult result, CorrectionReceiptResponseModel response)
        {
            result.DocumentNumber = response.FdNumber.ToString();
            result.DocumentSign = response.Fpd;
            // The receipt number goes through the checked narrowing, so a value beyond Int32
            // aborts with a DeviceException instead of wrapping.
            result.BillNumber = response.ReceiptNumber.ToIntWithBoundaryChecking(nameof(response.ReceiptNumber));
            return result;
        }

        /// <summary>
        /// Обновить модель, заполнив данными из ответа сервиса.
        /// </summary>
        /// <param name="result">Модель.</param>
        /// <param name="data">Данные результата операции.</param>
        /// <returns>Возвращает модель с обновленным статусом.</returns>
        public static CashRegisterResult UpdateWith(this CashRegisterResult result, OperationData data)
        {
            result.Session = data.Session;
            // A null DocumentNumber becomes an empty string here, because ToString on an empty
            // Nullable<int> returns an empty string rather than throwing.
            result.DocumentNumber = data.DocumentNumber.ToString();
            result.SaleNumber = data.SaleNumber;
            result.DocumentSign = data.DocumentSign;
            return result;
        }

        /// <summary>
        /// Обновить модель, заполнив данными из ответа сервиса.
        /// </summary>
        /// <param name="result">Модель.</param>
        /// <param name="response">Данные с ответом сервиса.</param>
        /// <returns>Возвращает модель с обновленным статусом.</returns>
        public static CashRegisterResult UpdateWith(
            this CashRegisterResult result, OpenSessionResponseModel response)
        {
            result.DocumentNumber = response.FdNumber.ToString();
            result.DocumentSign = response.Fpd;
            return result;
        }

        /// <summary>
        /// Обновить модель, заполнив данными из ответа сервиса.
        /// </summary>
        /// <param name="result">Модель.</param>
        /// <param name="response">Данные с ответом сервиса.</param>
        /// <returns>Возвращает модель с обновленным статусом.</returns>
        public static CashRegisterResult UpdateWith(
            this CashRegisterResult result, XReportResponseModel response)
        {
            result.CashSum = null; // Такой информации в ответе нет.
            // Counter amounts are in hundredths, so each is divided by 100m as a decimal.
            // Counters of 12345 and 500 give 123.45 + 5.00 = 128.45, and an empty receipt
            // list yields 0.
            result.TotalIncomeSum = response.ReceiptsInfo.Sum(r => r.ReceiptTotalCounter.Amount / 100m);
            result.Session = response.ShiftNumber;
            result.SaleNumber = null; // Такой информации в ответе нет.
            // CurrentTime is read as Unix seconds and the offset's DateTime is UTC. The invariant
            // culture keeps the string format independent of the machine's locale.
            result.RtcDateTime =
                DateTimeOffset.FromUnixTimeSeconds(response.CurrentTime).DateTime.ToString(CultureInfo.InvariantCulture);
            return result;
        }
    }
}
