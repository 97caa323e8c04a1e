/*
 * Copies fields from device responses and from OperationData onto a CashRegisterResult and returns
 * the same instance, so calls can be chained. Each UpdateWith overload sets only the fields its
 * response carries and leaves the others as they were. Document numbers are stored as text via
 * ToString.
 */
using System;
using System.Linq;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Helpers;
using Resto.Front.Api.TJValrilinPlugin.Models;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    internal static class CashRegisterResultExtensions
    {
        public static CashRegisterResult UpdateWith(this CashRegisterResult result, CloseSessionResponseModel response)
        {
            result.DocumentNumber = response.FdNumber.ToString();
            result.DocumentSign = response.Fpd;
            return result;
        }

        public static CashRegisterResult UpdateWith(this CashRegisterResult result, CorrectionReceiptResponseModel response)
        {
            result.DocumentNumber = response.FdNumber.ToString();
            result.DocumentSign = response.Fpd;
            // ReceiptNumber goes through CastUtils.ToIntWithBoundaryChecking, with its field name,
            // rather than a plain cast. BillNumber is the one field this overload sets that the
            // session overloads do not.
            result.BillNumber = CastUtils.ToIntWithBoundaryChecking(response.ReceiptNumber, nameof(response.ReceiptNumber));
            return result;
        }

        public static CashRegisterResult UpdateWith(this CashRegisterResult result, OperationData data)
        {
            result.Session = data.Session;
            result.DocumentNumber = data.DocumentNumber.ToString();
            result.SaleNumber = data.SaleNumber;
            result.DocumentSign = data.DocumentSign;
            return result;
        }

        public static CashRegisterResult UpdateWith(this CashRegisterResult result, OpenSessionResponseModel response)
        {
            result.DocumentNumber = response.FdNumber.ToString();
            result.DocumentSign = response.Fpd;
            return result;
        }

        public static CashRegisterResult UpdateWith(this CashRegisterResult result, XReportResponseModel response)
        {
            result.CashSum = null; // Не известно
            // Each counter amount is cast to decimal before dividing by 100, so nothing is
            // truncated: amounts 12345 and 655 give 123.45 + 6.55 = 130.00. An empty ReceiptsInfo
            // gives 0.
            result.TotalIncomeSum = response.ReceiptsInfo.Sum(r => (decimal)r.ReceiptTotalCounter.Amount / 100M);
            result.Session = response.ShiftNumber;
            result.SaleNumber = null;
            // CurrentTime is read as Unix seconds and DateTime takes the UTC value. It is
            // formatted with the invariant culture, so the text does not depend on the machine's
            // locale.
            result.RtcDateTime = DateTimeOffset.FromUnixTimeSeconds(response.CurrentTime).DateTime
                .ToString(System.Globalization.CultureInfo.InvariantCulture);
            return result;
        }
    }
}
