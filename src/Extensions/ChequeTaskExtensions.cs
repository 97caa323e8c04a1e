/*
 * Builds the free text printed on a sale receipt. It holds an optional discount or surcharge line,
 * the order number, and an optional comment taken from the order or from its banquet reserve.
 */
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.TJValrilinPlugin.Helpers;
using Resto.Front.Api.TJValrilinPlugin.Resources;
using System.Linq;
using System.Text;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    /// <summary>
    /// Методы расширений для типа <see cref="ChequeTask"/>.
    /// </summary>
    internal static class ChequeTaskExtensions
    {
        /// <summary>
        /// Формирует сообщение, которое будет напечатано на чеке продажи.
        /// </summary>
        /// <returns>Сообщение, которое будет напечатано на чеке продажи.</returns>
        public static string GetCustomMessage(this ChequeTask chequeTask, IOperationService operationService)
        {
            var message = new StringBuilder();

            var discountMessage = GetDiscountMessage(chequeTask);
            if (string.IsNullOrWhiteSpace(discountMessage) == false)
            {
                message.AppendLine(discountMessage);
            }

            // The order number line is always present and ends without a newline. A comment is
            // appended only after an explicit line break, so no blank trailing line appears.
            message.AppendFormat(ValrilinResources.CustomMessageOrderNumberFormat, chequeTask.OrderNumber);

            var comment = chequeTask.GetOrderComment(operationService);
            if (string.IsNullOrWhiteSpace(comment) == false)
            {
                message.AppendLine();
                message.AppendFormat(ValrilinResources.CustomMessageCommentFormat, comment);
            }

            return message.ToString();
        }

        public static string GetDiscountMessage(this ChequeTask chequeTask)
        {
            // A missing price or amount counts as zero. For example, 100×2 plus 50×1 is 250: a
            // ResultSum of 225 gives 25, printed as a discount, while 260 gives −10, printed as a
            // surcharge of 10. An exact match returns null, so no line is added.
            var discount = chequeTask.Sales.Sum(s => s.Price.GetValueOrDefault() * s.Amount.GetValueOrDefault()) -
                           chequeTask.ResultSum;

            if (discount > 0)
            {
                return string.Format(
                    ValrilinResources.DiscountMessageFormat, discount.MoneyToDiscountString());
            }

            if (discount < 0)
            {
                return string.Format(
                    ValrilinResources.IncreaseMessageFormat, (-discount).MoneyToDiscountString());
            }

            return null;
        }

        public static string GetOrderComment(this ChequeTask chequeTask, IOperationService operationService)
        {
            var order = operationService.GetOrderById(chequeTask.OrderId);

            // For a banquet with a linked reserve, the reserve's comment replaces the order's own
            // comment.
            if (order.IsBanquetOrder && order.ReserveId.HasValue)
            {
                return operationService.GetReserveById(order.ReserveId.Value).Comment;
            }

            return order.Comment;
        }
    }
}
