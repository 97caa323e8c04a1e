/*
 * Request body for forming a fiscal receipt, plus the nested objects it carries: product lines,
 * VAT totals, cash-drawer pulse settings, counter changes and custom print blocks. All are plain
 * property bags mapped to JSON names by Newtonsoft.Json attributes. The form code is fixed, and
 * every other value is set by whoever builds the request. Money amounts are longs and hold whole
 * numbers only, whereas quantities and counter values are decimals and may be fractional.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.DTOs
{
	/// <summary>
	/// Запрос для формирования чека.
	/// </summary>
	internal sealed class ReceiptRequest
	{
		[JsonProperty("formCode")]
		public string FormCode => "RECEIPT";

		/// <summary>
		/// The same external ID can later be passed to the print-by-ID request to find the document
		/// this receipt produced.
		/// </summary>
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

		[JsonProperty("products")]
		public List<ReceiptProductDto> Products { get; set; }

		/// <summary>
		/// ReceiptSum holds no fraction. ToLongPrice in this program turns a decimal 12.34 into
		/// 1234, so amounts built that way are in hundredths.
		/// </summary>
		[JsonProperty("receiptSum")]
		public long ReceiptSum { get; set; }

		/// <summary>
		/// Cash and non-cash parts are nullable, so either payment kind can be left unset.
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
		public ReceiptTaxesDto Taxes { get; set; }

		[JsonProperty("customMessage")]
		public string CustomMessage { get; set; }

		[JsonProperty("cashChangeAmount")]
		public long? CashChangeAmount { get; set; }

		[JsonProperty("openDrawer")]
		public OpenDrawerDto OpenDrawer { get; set; }

		[JsonProperty("customPrint")]
		public List<CustomPrintDto> CustomPrint { get; set; }

		[JsonProperty("increaseCounters")]
		public List<CounterDto> IncreaseCounters { get; set; }

		[JsonProperty("decreaseCounters")]
		public List<CounterDto> DecreaseCounters { get; set; }
	}

	/// <summary>
	/// Информация о продукте.
	/// </summary>
	internal sealed class ReceiptProductDto
	{
		[JsonProperty("code")]
		public string Code { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		/// <summary>
		/// Price and Sum are whole longs while Quantity is decimal, so a weighed item of 0.5 units
		/// can be expressed.
		/// </summary>
		[JsonProperty("price")]
		public long Price { get; set; }

		[JsonProperty("quantity")]
		public decimal Quantity { get; set; }

		[JsonProperty("commodity")]
		public string Commodity { get; set; }

		[JsonProperty("vatCode")]
		public string VatCode { get; set; }

		[JsonProperty("sum")]
		public long Sum { get; set; }
	}

	/// <summary>
	/// Информация о сумме НДС.
	/// </summary>
	internal sealed class VatDto
	{
		[JsonProperty("vatCode")]
		public string VatCode { get; set; }

		[JsonProperty("vatSum")]
		public long VatSum { get; set; }
	}

	/// <summary>
	/// Информация о НДС.
	/// </summary>
	internal sealed class ReceiptTaxesDto
	{
		[JsonProperty("vats")]
		public List<VatDto> Vats { get; set; }
	}

	/// <summary>
	/// Информация об открытии денежного ящика.
	/// </summary>
	internal sealed class OpenDrawerDto
	{
		/// <summary>
		/// Timeouts and pulse count are plain ints with no range check here, so whatever the caller
		/// sets is sent unchanged.
		/// </summary>
		[JsonProperty("onTimeout")]
		public int OnTimeout { get; set; }

		[JsonProperty("offTimeout")]
		public int OffTimeout { get; set; }

		[JsonProperty("onQuantity")]
		public int OnQuantity { get; set; }
	}

	/// <summary>
	/// Информация о счетчике.
	/// </summary>
	internal sealed class CounterDto
	{
		/// <summary>
		/// The same counter shape serves both the increase and decrease lists.
		/// </summary>
		[JsonProperty("counterCode")]
		public long CounterCode { get; set; }

		[JsonProperty("value")]
		public decimal Value { get; set; }
	}

	/// <summary>
	/// Информация о пользовательской печати.
	/// </summary>
	internal sealed class CustomPrintDto
	{
		[JsonProperty("placeholder")]
		public string Placeholder { get; set; }

		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("data")]
		public string Data { get; set; }

		[JsonProperty("size")]
		public long Size { get; set; }
	}
}
