namespace Resto.Front.Api.TJValrilinPlugin.Api.Enums
{
	/// <summary>
	/// Информация о типе операции.
	/// </summary>
	internal static class OperationTypes
	{
		/// <summary>
		/// Тип операции: приход.
		/// </summary>
		public static string Income => "INCOME";

		/// <summary>
		/// Тип операции: расход.
		/// </summary>
		public static string Expenditure => "EXPENDITURE";

		/// <summary>
		/// Тип операции: возврат прихода.
		/// </summary>
		public static string RevertIncome => "REVERT_INCOME";

		/// <summary>
		/// Тип операции: возврат расхода.
		/// </summary>
		public static string RevertExpenditure => "REVERT_EXPENDITURE";
	}
}
