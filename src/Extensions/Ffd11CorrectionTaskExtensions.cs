/*
 * Rejects Ffd11CorrectionTask instances that use payment sums the correction receipt path does not
 * accept, before anything is sent to the register.
 */
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Resources;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    /// <summary>
    /// Содержит расширения для типа <see cref="Ffd11CorrectionTask"/>.
    /// </summary>
    internal static class Ffd11CorrectionTaskExtensions
    {
        /// <summary>
        /// Выполняет валидацию.
        /// </summary>
        public static void Validate(this Ffd11CorrectionTask correctionTask)
        {
            // Checks run in the order prepayment, credit, consideration, and only the first
            // positive sum is reported. Zero or negative sums pass.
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
