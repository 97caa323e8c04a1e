/*
 * Copies the device's identifiers for a finished fiscal document into the host's OperationData:
 * the fiscal document number, receipt number, fiscal sign and shift number. Both overloads mutate
 * the instance passed in and return it, so they can be chained after a call. One overload takes a
 * receipt-formation reply and the other a lookup-by-external-ID reply.
 */
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Models;
using Resto.Front.Api.TJValrilinPlugin.Helpers;
using Resto.Front.Api.TJValrilinPlugin.Resources;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    internal static class OperationDataExtensions
    {
        public static OperationData UpdateWith(this OperationData data, ReceiptResponseModel response)
        {
            // The three numeric fields go through ToIntWithBoundaryChecking, which is given the
            // field name; Fpd is copied unchanged. The fields are assigned one by one, so if a
            // later conversion throws, the fields set before it have already been overwritten on
            // data.
            data.DocumentNumber = response.FdNumber.ToIntWithBoundaryChecking(nameof(response.FdNumber));
            data.SaleNumber = response.ReceiptNumber.ToIntWithBoundaryChecking(nameof(response.ReceiptNumber));
            data.DocumentSign = response.Fpd;
            data.Session = response.ShiftNumber.ToIntWithBoundaryChecking(nameof(response.ShiftNumber));
            return data;
        }

        /// <summary>
        /// Same mapping as the receipt overload, used when a document is fetched again by its
        /// external ID instead of being formed now.
        /// </summary>
        public static OperationData UpdateWith(this OperationData data, PrintByIdReponseModel response)
        {
            data.DocumentNumber = response.FdNumber.ToIntWithBoundaryChecking(nameof(response.FdNumber));
            data.SaleNumber = response.ReceiptNumber.ToIntWithBoundaryChecking(nameof(response.ReceiptNumber));
            data.DocumentSign = response.Fpd;
            data.Session = response.ShiftNumber.ToIntWithBoundaryChecking(nameof(response.ShiftNumber));
            return data;
        }
    }
}
