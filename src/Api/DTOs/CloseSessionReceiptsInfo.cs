using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.DTOs
{
	/// <summary>
	/// Информация о чеках (закрытие сессии).
	/// </summary>
	internal sealed class CloseSessionReceiptsInfo
	{
		/// <summary>
		/// Недокументированный, но возвращается сервером.
		/// </summary>
		[JsonProperty("receiptType")]
		public string ReceiptType { get; set; }

		/// <summary>
		/// Недокументированный, но возвращается сервером.
		/// </summary>
		[JsonProperty("receiptTotalCounter")]
		public CloseSessionReceiptTotalCounter ReceiptTotalCounter { get; set; }
	}
}
