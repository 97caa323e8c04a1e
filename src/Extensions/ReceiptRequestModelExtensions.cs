/*
 * Builds the item lines and tax block of a receipt request from the host's cheque task. The
 * request is mutated in place and returned, so the methods chain. FillProductsAndTaxes picks
 * between the prepayment (advance) form and the ordinary payment form. Both forms build their
 * product lines through FormProductsList.
 */
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Resources;

namespace Resto.Front.Api.TJValrilinPlugin.Extensions
{
    static class ReceiptRequestModelExtensions
    {
        /// <summary>
        /// Rejects only an exact zero total with the zero-cheque error; negative totals pass
        /// through unchanged.
        /// </summary>
        public static ReceiptRequestModel CheckReceiptSum(this ReceiptRequestModel request)
        {
            if (request.ReceiptSum == 0)
            {
                throw new DeviceException(ValrilinResources.ZeroChequeErrorFormat);
            }
            return request;
        }

        public static ReceiptRequestModel FillProductsAndTaxes(
            this ReceiptRequestModel request,
            ChequeTask chequeTask,
            ValrilinSettings settings)
        {
            // Если список предоплат не пуст, значит это чек аванса
            var isPrepayCheque = (chequeTask.PrepaymentIds?.Count ?? 0) > 0;
            // A null PrepaymentIds counts as zero items, so the cheque is filled as an ordinary
            // payment.
            return isPrepayCheque ? request.FillAsPrepay(chequeTask, settings) : request.FillAsPayment(chequeTask, settings);
        }

        public static ReceiptRequestModel FillAsPrepay(
            this ReceiptRequestModel request,
            ChequeTask chequeTask,
            ValrilinSettings settings)
        {
            request.Products = FormProductsList(chequeTask.Sales, settings);
            // Every advance line is tagged with commodity "ADVANCE", and the tax block is an empty
            // ReceiptTaxesModel rather than one computed from the lines.
            request.Products.ForEach(p => p.Commodity = "ADVANCE");  // Объявляем все продукты предоплатой
            request.Taxes = new ReceiptTaxesModel(); // Для предоплаты не указываем какие налоги будем отправлять
            return request;
        }

        public static ReceiptRequestModel FillAsPayment(
            this ReceiptRequestModel request,
            ChequeTask chequeTask,
            ValrilinSettings settings)
        {
            var products = FormProductsList(chequeTask.Sales, settings);
            request.Products = products;
            // Taxes are computed from the already filtered list, so lines dropped for a
            // non-positive sum never reach the tax totals.
            request.Taxes = ReceiptTaxesModel.CreateFrom(products, settings);
            return request;
        }

        /// <summary>
        /// Формирует список товаров для призменения в чеке.
        /// </summary>
        /// <param name="chequeSales">Список товаров из чека.</param>
        /// <returns>Список товаров.</returns>
        /// <remarks>
        /// Maps each sale through ReceiptProductModel.CreateFrom and keeps only lines whose Sum is
        /// above zero; zero and negative lines are dropped. An empty sale list, or one where every
        /// sum is non-positive, yields an empty list.
        /// </remarks>
        public static List<ReceiptProductModel> FormProductsList(this IEnumerable<ChequeSale> chequeSales, ValrilinSettings settings)
        {
            return chequeSales
                .Select(sale => ReceiptProductModel.CreateFrom(sale, settings))
                .Where(p => p.Sum > 0)
                .ToList();
        }
    }
}
