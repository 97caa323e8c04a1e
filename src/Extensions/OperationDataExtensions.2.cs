/*
 * Fills OperationData from either a receipt response or a print-by-id response. Both carry the
 * same four fields and are mapped identically. The filled data then feeds the OperationData
 * overloads that update CashRegisterResult and CashRegisterStatus.
 */
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Helpers;
using Resto.Front.Api.TJValrilinPlugin.Models;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    internal static class OperationDataExtensions
    {
        public static OperationData UpdateWith(this OperationData data, ReceiptResponseModel response)
        {
            // Each counter is narrowed to int through CastUtils.ToIntWithBoundaryChecking, with
            // its field name, while Fpd is copied unchanged.
            data.DocumentNumber = CastUtils.ToIntWithBoundaryChecking(response.FdNumber, nameof(response.FdNumber));
            data.SaleNumber = CastUtils.ToIntWithBoundaryChecking(response.ReceiptNumber, nameof(response.ReceiptNumber));
            data.DocumentSign = response.Fpd;
            data.Session = CastUtils.ToIntWithBoundaryChecking(response.ShiftNumber, nameof(response.ShiftNumber));
            return data;
        }

        public static OperationData UpdateWith(this OperationData data, PrintByIdReponseModel response)
        {
            data.DocumentNumber = CastUtils.ToIntWithBoundaryChecking(response.FdNumber, nameof(response.FdNumber));
            data.SaleNumber = CastUtils.ToIntWithBoundaryChecking(response.ReceiptNumber, nameof(response.ReceiptNumber));
            data.DocumentSign = response.Fpd;
            data.Session = CastUtils.ToIntWithBoundaryChecking(response.ShiftNumber, nameof(response.ShiftNumber));
            return data;
        }
    }
}
