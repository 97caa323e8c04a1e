/*
 * Builds the RECEIPT request body from a cheque task. CreateFrom splits the payments into cash,
 * card and change, and copies settings values such as the print flag, the e-mail and the tax type.
 * It then chains FillProductsAndTaxes and CheckReceiptSum on the new model and returns their
 * result. Unlike the correction request, the external id is passed in by the caller, not taken
 * from the task.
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
	internal sealed class ReceiptRequestModel
	{
		[JsonProperty("formCode")]
		public string FormCode => "RECEIPT";

		[JsonProperty("externalId")]
		public string ExternalId { get; set; }

		[JsonProperty("shouldPrintSlip")]
		public bool ShouldPrintSlip { get; set; }

		[JsonProperty("operationType")]
		public string OperationType { get; set; }

		[JsonProperty("taxType")]
		public string TaxType { get; set; }

		[JsonProperty("consumerContacts")]
		public string ConsumerContacts { get; set; }
 
		#region Cheque tags
		[JsonProperty("products")]
		public List<ReceiptProductModel> Products { get; set; }

		[JsonProperty("receiptSum")]
		public long ReceiptSum { get; set; }

		/// <summary>
		/// Nullable, but CreateFrom always sets it, as it does ReceiptNonCash.
		/// </summary>
		[JsonProperty("receiptCash")]
		public long? ReceiptCash { get; set; }

		[JsonProperty("receiptNonCash")]
		public long? ReceiptNonCash { get; set; }

		[JsonProperty("bankRRN")]
		public string BankRRN { get; set; }

		[JsonProperty("bankCard")]
		public string BankCard { get; set; }
		
		[JsonProperty("bankAuthCode")]
		public string BankAuthCode { get; set; }

		[JsonProperty("bankCardName")]
		public string BankCardName { get; set; }

		[JsonProperty("bankResult")]
		public string BankResult { get; set; }

		[JsonProperty("taxes")]
		public ReceiptTaxesModel Taxes { get; set; }
		#endregion Cheque tags
		#region User tags
		
		[JsonProperty("customMessage")]
		public string CustomMessage { get; set; }

		/// <summary>
		/// Set by CreateFrom to the surplus over ResultSum.
		/// </summary>
		[JsonProperty("cashChangeAmount")]
		public long? CashChangeAmount { get; set; }

		[JsonProperty("openDrawer")]
		public OpenDrawerModel OpenDrawer { get; set; }

		[JsonProperty("customPrint")]
		public List<CustomPrintModel> CustomPrint { get; set; }

		[JsonProperty("increaseCounters")]
		public List<CounterModel> IncreaseCounters { get; set; }

		[JsonProperty("decreaseCounters")]
		public List<CounterModel> DecreaseCounters { get; set; }
		#endregion User tags

		/// <summary>
		/// The operation service is used only to build the custom message.
		/// </summary>
		public static ReceiptRequestModel CreateFrom(ChequeTask chequeTask, ValrilinSettings settings,          
			string externalId, IOperationService operationService)
		{
			var cardPaymentsSum = chequeTask.CardPayments.Sum(x => x.Sum);
			// Overpayment beyond the result sum. For example, cash 1000, card 0, prepayment 0 and
			// result 850 give 150. That becomes CashChangeAmount, and the cash part becomes 1000 -
			// 150 = 850.
			var totalAmount = chequeTask.CashPayment + cardPaymentsSum + chequeTask.PrepaymentSum - chequeTask.ResultSum;
			var cashAmount = chequeTask.CashPayment - totalAmount;

			return new ReceiptRequestModel
			{
				ShouldPrintSlip = settings.PrintSlip.Value,
				ConsumerContacts = settings.EmailForCheque.Value,
				ExternalId = externalId,
				OperationType = chequeTask.IsRefund ? OperationTypes.RevertIncome : OperationTypes.Income,
				TaxType = settings.TaxType.Name,

				ReceiptSum = chequeTask.ResultSum.ToLongPrice(),
				ReceiptCash = cashAmount.ToLongPrice(),
				ReceiptNonCash = cardPaymentsSum.ToLongPrice(),
				CashChangeAmount = totalAmount.ToLongPrice(),

				BankRRN = cardPaymentsSum > 0 ? "000000000000" : "",
				CustomMessage = chequeTask.GetCustomMessage(operationService),
			}
			.FillProductsAndTaxes(chequeTask, settings)
			.CheckReceiptSum();
		}
	}
}
