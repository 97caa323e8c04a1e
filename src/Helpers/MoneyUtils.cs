using System;
using System.Globalization;

namespace Resto.Front.Api.TJValrilinPlugin.Helpers
{
    /// <summary>
    /// Хелпер работы с денежными суммами.
    /// </summary>
    internal static class MoneyUtils
    {
        /// <summary>
        /// Сумма скидки или надбавки для текста чека, два знака после точки: 25 becomes "25.00".
        /// </summary>
        public static string MoneyToDiscountString(this decimal money)
        {
            return money.ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// НДС, входящий в сумму, в копейках: sum * rate / (100 + rate), rounded half away from
        /// zero. A sum of 12000 at 20% holds 2000.
        /// </summary>
        public static long CalculateVatSum(long sum, decimal rate)
        {
            return (long)Math.Round(sum * rate / (100m + rate), MidpointRounding.AwayFromZero);
        }
    }
}
