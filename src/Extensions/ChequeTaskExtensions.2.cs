/*
 * Builds the free text printed on a receipt: an optional discount or markup line, the order
 * number, and an optional order comment, each on its own line. The discount is derived by
 * comparing the cheque's sales with its final sum. The comment comes from the order, or from its
 * reserve for a banquet, via PluginContext.Operations.
 */
using System.Linq;
using System.Text;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.TJValrilinPlugin.Helpers;
using Resto.Front.Api.TJValrilinPlugin.Resources;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    internal static class ChequeTaskExtensions
    {
        public static string GetCustomMessage(this ChequeTask chequeTask)
        {
            var stringBuilder = new StringBuilder();
            var discountMessage = chequeTask.GetDiscountMessage();
            if (!string.IsNullOrWhiteSpace(discountMessage))
            {
                stringBuilder.AppendLine(discountMessage);
            }
            // The order number line is always written. The comment is preceded by a line break, so
            // the text never ends with a newline.
            stringBuilder.AppendFormat(ValrilinResources.CustomMessageOrderNumberFormat, chequeTask.OrderNumber);
            var orderComment = chequeTask.GetOrderComment();
            if (!string.IsNullOrWhiteSpace(orderComment))
            {
                stringBuilder.AppendLine();
                stringBuilder.AppendFormat(ValrilinResources.CustomMessageCommentFormat, orderComment);
            }
            return stringBuilder.ToString();
        }

        public static string GetDiscountMessage(this ChequeTask chequeTask)
        {
            // A missing price or amount counts as zero. For 2 × 150.00 with ResultSum 270.00 the
            // difference is 30.00, a discount. With ResultSum 330.00 it is -30.00, reported as a
            // 30.00 markup after negation. Equal sums give null, which GetCustomMessage skips.
            var discountSummary = chequeTask.Sales.Sum(s => s.Price.GetValueOrDefault() * s.Amount.GetValueOrDefault()) - chequeTask.ResultSum;

            if (discountSummary > 0) // Скидка
            {
                return string.Format(ValrilinResources.DiscountMessageFormat, MoneyUtils.MoneyToDiscountString(discountSummary));
            }

            if (discountSummary < 0) // Наценка
            {
                return string.Format(ValrilinResources.IncreaseMessageFormat, MoneyUtils.MoneyToDiscountString(-discountSummary));
            }

            return null;
        }

        public static string GetOrderComment(this ChequeTask chequeTask)
        {
            var order = PluginContext.Operations.GetOrderById(chequeTask.OrderId);
            // A banquet order linked to a reserve takes the reserve's comment instead of the
            // order's own.
            if (order.IsBanquetOrder && order.ReserveId != null)
            {
                var reserve = PluginContext.Operations.GetReserveById(order.ReserveId.Value);
                return reserve.Comment;
            }

            return order.Comment;
        }
    }
}
