using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.DTOs
{
	/// <summary>
	/// Ответ.
	/// </summary>
	/// <typeparam name="TData">Тип данных ответа.</typeparam>
	internal class ApiResponse<TData>
	{
		/// <summary>
		/// The result code: every success or error check compares it against the service's string
		/// codes.
		/// </summary>
		[JsonProperty("rc")]
		public string Code { get; set; }

		/// <summary>
		/// Недокументированный, но возвращается сервером.
		/// </summary>
		[JsonProperty("message")]
		public string Message { get; set; }
		
		[JsonProperty("data")]
		public TData Data { get; set; }
	}
}
