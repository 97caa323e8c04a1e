using System.Runtime.Serialization;

namespace Resto.Front.Api.TJValrilinPlugin.Api.DTOs
{
	/// <summary>
	/// Ответ для закрытия сессии.
	/// </summary>
	[DataContract]
	internal sealed class CloseSessionResponseData
	{
		/// <summary>
		/// Long on the wire; it is narrowed to int with a bounds check when copied into results.
		/// </summary>
		[DataMember(Name = "FDNumber")]
		public long FdNumber { get; set; }

		[DataMember(Name = "fpd")]
		public string Fpd { get; set; }

		/// <summary>
		/// Недокументированный, но возвращается сервером.
		/// </summary>
		[DataMember(Name = "onlineStatus")]
		public bool OnlineStatus { get; set; }

		/// <summary>
		/// Недокументированный, но возвращается сервером.
		/// </summary>
		[DataMember(Name = "currentTime")]
		public long CurrentTime { get; set; }

		/// <summary>
		/// Недокументированный, но возвращается сервером.
		/// </summary>
		[DataMember(Name = "report")]
		public CloseSessionReportInfo Report { get; set; }
	}
}
