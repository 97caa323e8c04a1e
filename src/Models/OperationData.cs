using Resto.Front.Api.TJValrilinPlugin.Enums;

namespace Resto.Front.Api.TJValrilinPlugin.Models
{
    /// <summary>
    /// Модель описывающая данные результата операции
    /// </summary>
    internal sealed class OperationData
    {
        /// <summary>
        /// Внешний индентификатор операции
        /// </summary>
        public string ExternalId { get; set; }

        /// <summary>
        /// Статус документа
        /// </summary>
        public OperationStatus Status { get; set; }

        /// <summary>
        /// Номер сссиии, в рамках которой выполнялась операция
        /// </summary>
        public int? Session { get; set; }

        /// <summary>
        /// Номер документа ОФД
        /// </summary>
        public int? DocumentNumber { get; set; }

        /// <summary>
        /// Номер продажи
        /// </summary>
        public int? SaleNumber { get; set; }

        /// <summary>
        /// Признак фискального документа
        /// </summary>
        public string DocumentSign { get; set; }
    }
}
