/*
 * Builds the JSON body for a correction receipt from a correction task and the plugin settings.
 * CreateFrom validates the task and splits the payments into cash and card totals. It then
 * converts each sale into a product line and aggregates the taxes from those converted lines.
 * Finally it fills the model, passing every money value through ToLongPrice. FormCode is fixed, so
 * every instance serializes as CORRECTION_RECEIPT.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.TJValrilinPlugin.Api.Enums;
using Resto.Front.Api.TJValrilinPlugin.Extensions;
using Resto.Front.Api.TJValrilinPlugin.Helpers;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
	// ReSharper disable once ClassNeverInstantiated.Global
	internal sealed class CorrectionReceiptRequestModel
	{
		[JsonProperty("formCode")]
		public string FormCode => "CORRECTION_RECEIPT";

		[JsonProperty("externalId")]
		public string ExternalId { get; set; }

		[JsonProperty("shouldPrintSlip")]
		public bool PrintSlip { get; set; }

		[JsonProperty("operationType")]
		public string OperationType { get; set; }

		[JsonProperty("taxType")]
		public string TaxType { get; set; }

		[JsonProperty("correctionType")]
		public string CorrectionType { get; set; }

		[JsonProperty("correctionReason")]
		public CorrectionReceiptReasonModel CorrectionReason { get; set; }

		[JsonProperty("products")]
		public List<ReceiptProductModel> Products { get; set; }

		[JsonProperty("receiptSum")]
		public long ReceiptSum { get; set; }

		[JsonProperty("receiptCash")]
		public long ReceiptCash { get; set; }

		[JsonProperty("receiptNonCash")]
		public long ReceiptNonCash { get; set; }

		[JsonProperty("bankRRN")]
		public string BankRrn { get; set; }

		[JsonProperty("bankCard")]
		public string BankCard { get; set; }

		[JsonProperty("taxes")]
		public ReceiptTaxesModel Taxes { get; set; }

		public static CorrectionReceiptRequestModel CreateFrom(Ffd11CorrectionTask correctionTask, ValrilinSettings settings)
		{
			// Validation runs before any payment or sale data is read.
			correctionTask.Validate();

			var cardPaymentsSum = correctionTask.CardPayments.Sum(x => x.Sum);
			// This is the amount paid beyond the result sum. For example, cash 500, card 300,
			// prepayment 0 and result 700 give 100.
			var totalAmount = correctionTask.CashPayment + cardPaymentsSum + correctionTask.PrepaymentSum - correctionTask.ResultSum;
			// The surplus is taken off the cash part only. With the numbers above, ReceiptCash is
			// 500 - 100 = 400, and the card total stays 300 as the non-cash part.
			var cashAmount = correctionTask.CashPayment - totalAmount;
			var products = correctionTask.Sales.Select(sale => ReceiptProductModel.CreateFrom(sale, settings)).ToList();
			// Taxes are computed from the already converted product list, so this line must follow
			// the products line.
			var taxes = ReceiptTaxesModel.CreateFrom(products, settings);

			var model = new CorrectionReceiptRequestModel
			{
				PrintSlip = settings.PrintSlip.Value,
				ExternalId = correctionTask.Id?.ToString(),
				OperationType = correctionTask.IsRefund ? OperationTypes.RevertIncome : OperationTypes.Income,
				TaxType = settings.TaxType.Name,
				CorrectionType = CorrectionTypes.MapFrom(correctionTask.CorrectionReason),
				CorrectionReason = CorrectionReceiptReasonModel.CreateFrom(correctionTask),

				ReceiptSum = correctionTask.ResultSum.ToLongPrice(),
				ReceiptNonCash = cardPaymentsSum.ToLongPrice(),
				ReceiptCash = cashAmount.ToLongPrice(),

				Products = products,
				Taxes = taxes
			};

			return model;
		}
	}
}
