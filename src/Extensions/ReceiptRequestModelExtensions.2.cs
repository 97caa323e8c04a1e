/*
 * Fills a ReceiptRequestModel from a ChequeTask, turning sales into products. A prepayment cheque
 * marks every product ADVANCE and gets an empty tax model. A payment cheque gets taxes computed
 * from the products. Each method returns the request so calls can be chained, and CheckReceiptSum
 * rejects a zero total.
 */
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Resources;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    internal static class ReceiptRequestModelExtensions
    {
        public static ReceiptRequestModel CheckReceiptSum(this ReceiptRequestModel request)
        {
            // Only an exact zero is rejected, checked against the ReceiptSum already set on the
            // request.
            if (request.ReceiptSum == 0)
            {
                throw new DeviceException(ValrilinResources.ZeroChequeErrorFormat);
            }
            return request;
        }

        public static ReceiptRequestModel FillProductsAndTaxes(this ReceiptRequestModel request, ChequeTask chequeTask, ValrilinSettings settings)
        {
            // A null PrepaymentIds makes the comparison false, so only a non-empty list selects
            // the prepayment path.
            if (chequeTask.PrepaymentIds?.Count > 0)
                return FillAsPrepay(request, chequeTask, settings);
            return FillAsPayment(request, chequeTask, settings);
        }

        public static ReceiptRequestModel FillAsPrepay(this ReceiptRequestModel request, ChequeTask chequeTask, ValrilinSettings settings)
        {
            request.Products = FormProductsList(chequeTask.Sales, settings);
            request.Products.ForEach(p => p.Commodity = "ADVANCE");  // Объявляем все продукты предоплатой
            request.Taxes = new ReceiptTaxesModel(); // Для предоплаты не указываем какие налоги будем отправлять
            return request;
        }

        public static ReceiptRequestModel FillAsPayment(this ReceiptRequestModel request,ChequeTask chequeTask, ValrilinSettings settings)
        {
            var products = FormProductsList(chequeTask.Sales, settings);
            request.Products = products;
            // Taxes are built from the already filtered list, so dropped items never contribute to
            // them.
            request.Taxes = ReceiptTaxesModel.CreateFrom(products, settings);
            return request;
        }

        /// <summary>
        /// Формирует список товаров для призменения в чеке.
        /// </summary>
        /// <param name="chequeSales">Список товаров из чека.</param>
        /// <returns>Список товаров.</returns>
        public static List<ReceiptProductModel> FormProductsList(this IEnumerable<ChequeSale> chequeSales, ValrilinSettings settings)
        {
            // Products whose Sum is zero or negative are dropped, so a cheque made only of such
            // sales yields an empty list.
            return chequeSales
                .Select(sale => ReceiptProductModel.CreateFrom(sale, settings))
                .Where(p => p.Sum > 0)
                .ToList();
        }
    }
}
