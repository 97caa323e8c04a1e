namespace Resto.Front.Api.TJValrilinPlugin.Enums
{
    /// <summary>
    /// Статус операции печати чека
    /// </summary>
    internal enum OperationStatus
    {
        /// <summary>
        /// Чек ещё не отправлялся
        /// </summary>
        New,

        /// <summary>
        /// Чек отправлен, результат неизвестен
        /// </summary>
        Sended,

        /// <summary>
        /// Чек пробит
        /// </summary>
        Success,

        /// <summary>
        /// Отправка чека завершилась ошибкой
        /// </summary>
        Failed
    }
}
