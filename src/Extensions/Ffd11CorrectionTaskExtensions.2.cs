/*
 * Rejects an Ffd11CorrectionTask that carries a prepayment, credit or consideration sum, throwing
 * DeviceException with the matching resource message.
 */
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Resources;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    internal static class Ffd11CorrectionTaskExtensions
    {
        public static void Validate(this Ffd11CorrectionTask correctionTask)
        {
            // The checks run in this order and stop at the first positive sum. Zero and negative
            // sums pass.
            if (correctionTask.PrepaymentSum > 0)
            {
                throw new DeviceException(ValrilinResources.CorrectionReceiptDoesNotSupportPrepayment);
            }
            if (correctionTask.CreditSum > 0)
            {
                throw new DeviceException(ValrilinResources.CorrectionReceiptDoesNotSupportCredit);
            }
            if (correctionTask.ConsiderationSum > 0)
            {
                throw new DeviceException(ValrilinResources.CorrectionReceiptDoesNotSupportConsideration);
            }
        }
    }
}
