namespace Resto.Front.Api.TJValrilinPlugin.Resources {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ValrilinResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ValrilinResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resto.Front.Api.TJValrilinPlugin.Resources.ValrilinResources", typeof(ValrilinResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Банковская карта(1).
        /// </summary>
        internal static string CardPaymentType {
            get {
                return ResourceManager.GetString("CardPaymentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Наличными(0).
        /// </summary>
        internal static string CashPaymentType {
            get {
                return ResourceManager.GetString("CashPaymentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Коррекционный чек не поддерживает признак расчета &quot;Получение&quot;..
        /// </summary>
        internal static string CorrectionReceiptDoesNotSupportConsideration {
            get {
                return ResourceManager.GetString("CorrectionReceiptDoesNotSupportConsideration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Коррекционный чек не поддерживает признак расчета &quot;Расход&quot;..
        /// </summary>
        internal static string CorrectionReceiptDoesNotSupportCredit {
            get {
                return ResourceManager.GetString("CorrectionReceiptDoesNotSupportCredit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Коррекционный чек не поддерживает признак расчета &quot;Предоплата&quot;..
        /// </summary>
        internal static string CorrectionReceiptDoesNotSupportPrepayment {
            get {
                return ResourceManager.GetString("CorrectionReceiptDoesNotSupportPrepayment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Комментарий: {0}.
        /// </summary>
        internal static string CustomMessageCommentFormat {
            get {
                return ResourceManager.GetString("CustomMessageCommentFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Номер заказа в iiko: {0}.
        /// </summary>
        internal static string CustomMessageOrderNumberFormat {
            get {
                return ResourceManager.GetString("CustomMessageOrderNumberFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 5555.
        /// </summary>
        internal static string DefaultDevicePort {
            get {
                return ResourceManager.GetString("DefaultDevicePort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на IP адрес веб-сервера драйвера.
        /// </summary>
        internal static string DeviceIP {
            get {
                return ResourceManager.GetString("DeviceIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порт веб-сервера драйвера.
        /// </summary>
        internal static string DevicePort {
            get {
                return ResourceManager.GetString("DevicePort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Началась.
        /// </summary>
        internal static string DeviceStartedState {
            get {
                return ResourceManager.GetString("DeviceStartedState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало.
        /// </summary>
        internal static string DeviceStartingState {
            get {
                return ResourceManager.GetString("DeviceStartingState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Остановлена.
        /// </summary>
        internal static string DeviceStoppedState {
            get {
                return ResourceManager.GetString("DeviceStoppedState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скидка: {0}.
        /// </summary>
        internal static string DiscountMessageFormat {
            get {
                return ResourceManager.GetString("DiscountMessageFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата документа должна быть в формате dd.MM.yyyy..
        /// </summary>
        internal static string DocumentDateHasWrongFormat {
            get {
                return ResourceManager.GetString("DocumentDateHasWrongFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Необходимо задать дату документа..
        /// </summary>
        internal static string DocumentDateIsNotSpecified {
            get {
                return ResourceManager.GetString("DocumentDateIsNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Остаток денег в кассе отрицательный.
        ///Текущие настройки не разрешают продолжать работу.
        ///
        ///Остаток на кассе: {0} руб..
        /// </summary>
        internal static string ErrorBalanceIsNegativeFormat {
            get {
                return ResourceManager.GetString("ErrorBalanceIsNegativeFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Недостаточно денег TCP касса.
        /// </summary>
        internal static string ErrorCashNotEnoughFormat {
            get {
                return ResourceManager.GetString("ErrorCashNotEnoughFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фискальный накопитель блокирован: {0}.
        /// </summary>
        internal static string ErrorCoreIsBlockedFormat {
            get {
                return ResourceManager.GetString("ErrorCoreIsBlockedFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фискальный накопитель не активирован: {0}.
        /// </summary>
        internal static string ErrorCoreIsNotActivatedFormat {
            get {
                return ResourceManager.GetString("ErrorCoreIsNotActivatedFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        /// </summary>
        internal static string ErrorDatetimeErrorFormat {
            get {
                return ResourceManager.GetString("ErrorDatetimeErrorFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        /// </summary>
        internal static string ErrorDocumentNotFoundFormat {
            get {
                return ResourceManager.GetString("ErrorDocumentNotFoundFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        /// </summary>
        internal static string ErrorDocumentSizeExceededFormat {
            get {
                return ResourceManager.GetString("ErrorDocumentSizeExceededFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        ///
        ///Кассовый чек с таким идентификатором уже существует..
        /// </summary>
        internal static string ErrorDuplicatedExternalIdFormat {
            get {
                return ResourceManager.GetString("ErrorDuplicatedExternalIdFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пустой ответ для метода {0}..
        /// </summary>
        internal static string ErrorEmptyResponse {
            get {
                return ResourceManager.GetString("ErrorEmptyResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        /// </summary>
        internal static string ErrorFiscalModuleErrorFormat {
            get {
                return ResourceManager.GetString("ErrorFiscalModuleErrorFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        /// </summary>
        internal static string ErrorFiscalModuleExpiredFormat {
            get {
                return ResourceManager.GetString("ErrorFiscalModuleExpiredFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        ///
        ///Параметр bankRrn не является 12-ти значным числом..
        /// </summary>
        internal static string ErrorInvalidBankRrnFormat {
            get {
                return ResourceManager.GetString("ErrorInvalidBankRrnFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        ///
        ///Некорректно указан адрес получателя платежного агента/субагента или адрес оператора перевода/субагента..
        /// </summary>
        internal static string ErrorInvalidConsumerContactFormat {
            get {
                return ResourceManager.GetString("ErrorInvalidConsumerContactFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        ///
        ///Произошла ошибка при печати пользовательского сообщения..
        /// </summary>
        internal static string ErrorInvalidCustomMessageFormat {
            get {
                return ResourceManager.GetString("ErrorInvalidCustomMessageFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        ///
        ///
        ///
        ///В связи с техническим сбоем обратитесь в службу поддержки..
        /// </summary>
        internal static string ErrorInvalidDocFormat {
            get {
                return ResourceManager.GetString("ErrorInvalidDocFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        ///
        ///Параметр external_id пустой или содержит запрещенный набор символов..
        /// </summary>
        internal static string ErrorInvalidExternalIdFormat {
            get {
                return ResourceManager.GetString("ErrorInvalidExternalIdFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        ///
        ///Параметр productCode не является 32-байтовым числом..
        /// </summary>
        internal static string ErrorInvalidProductCodeFormat {
            get {
                return ResourceManager.GetString("ErrorInvalidProductCodeFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        /// </summary>
        internal static string ErrorKeysErrorFormat {
            get {
                return ResourceManager.GetString("ErrorKeysErrorFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        /// </summary>
        internal static string ErrorOutOfDiskSpaceFormat {
            get {
                return ResourceManager.GetString("ErrorOutOfDiskSpaceFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        ///
        ///Печать чека невозможна, т.к. закончилась чековая лента..
        /// </summary>
        internal static string ErrorOutOfPaperFormat {
            get {
                return ResourceManager.GetString("ErrorOutOfPaperFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        ///
        ///Попробуйте выполнить операцию позднее..
        /// </summary>
        internal static string ErrorPrinterIsBusyFormat {
            get {
                return ResourceManager.GetString("ErrorPrinterIsBusyFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        /// </summary>
        internal static string ErrorReceiptSumTooHighFormat {
            get {
                return ResourceManager.GetString("ErrorReceiptSumTooHighFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось отправить данные: {0}..
        /// </summary>
        internal static string ErrorSendRequestFormat {
            get {
                return ResourceManager.GetString("ErrorSendRequestFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        /// </summary>
        internal static string ErrorServerDataFormat {
            get {
                return ResourceManager.GetString("ErrorServerDataFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сервис недоступен. Проверьте, работает ли ПО Библиотека Valrilin..
        /// </summary>
        internal static string ErrorServiceUnavailable {
            get {
                return ResourceManager.GetString("ErrorServiceUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        /// </summary>
        internal static string ErrorShiftMustBeClosedFormat {
            get {
                return ResourceManager.GetString("ErrorShiftMustBeClosedFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        /// </summary>
        internal static string ErrorShiftMustBeOpenedFormat {
            get {
                return ResourceManager.GetString("ErrorShiftMustBeOpenedFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        /// </summary>
        internal static string ErrorShiftTooLongFormat {
            get {
                return ResourceManager.GetString("ErrorShiftTooLongFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TCP касса возвратила ошибку: {0}.
        /// </summary>
        internal static string ErrorUnknownErrorFormat {
            get {
                return ResourceManager.GetString("ErrorUnknownErrorFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неизвестный код ответа {0} для метода {1}..
        /// </summary>
        internal static string ErrorUnknownResponseCodeFormat {
            get {
                return ResourceManager.GetString("ErrorUnknownResponseCodeFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Операция с отрицательной суммой невозможна..
        /// </summary>
        internal static string ErrorValueIsNegativeFormat {
            get {
                return ResourceManager.GetString("ErrorValueIsNegativeFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Valrilin.
        /// </summary>
        internal static string FiscalRegisterName {
            get {
                return ResourceManager.GetString("FiscalRegisterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Произошла ошибка запроса к TCP кассе. Код ошибки: {0}..
        /// </summary>
        internal static string HttpErrorFormat {
            get {
                return ResourceManager.GetString("HttpErrorFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Надбавка: {0}.
        /// </summary>
        internal static string IncreaseMessageFormat {
            get {
                return ResourceManager.GetString("IncreaseMessageFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение параметра {0} слишком велико для типа Int32: {1}. Должно быть в диапазоне от {2} до {3}..
        /// </summary>
        internal static string IntOverflow {
            get {
                return ResourceManager.GetString("IntOverflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Логин.
        /// </summary>
        internal static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия ОФД.
        /// </summary>
        internal static string OfdVersionLabel {
            get {
                return ResourceManager.GetString("OfdVersionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пароль.
        /// </summary>
        internal static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Предоплата за выбранный предмет расчета.
        /// </summary>
        internal static string PrepayProductItemName {
            get {
                return ResourceManager.GetString("PrepayProductItemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Возврат предоплаты за выбранный предмет расчета.
        /// </summary>
        internal static string PrepayRefundProductItemName {
            get {
                return ResourceManager.GetString("PrepayRefundProductItemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Система налогообложения.
        /// </summary>
        internal static string TaxType {
            get {
                return ResourceManager.GetString("TaxType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общей.
        /// </summary>
        internal static string TaxTypeGeneral {
            get {
                return ResourceManager.GetString("TaxTypeGeneral", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на УСН Доход.
        /// </summary>
        internal static string TaxTypeSimplified1 {
            get {
                return ResourceManager.GetString("TaxTypeSimplified1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на УСН Доход минус Расход.
        /// </summary>
        internal static string TaxTypeSimplified2 {
            get {
                return ResourceManager.GetString("TaxTypeSimplified2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Единый сельскохозяйственный налог.
        /// </summary>
        internal static string TaxTypeSimplified3 {
            get {
                return ResourceManager.GetString("TaxTypeSimplified3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Патентная система налогообложения.
        /// </summary>
        internal static string TaxTypeSimplified4 {
            get {
                return ResourceManager.GetString("TaxTypeSimplified4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на УСН Доход. Вывод в формате &quot;УСН Доход&quot;.
        /// </summary>
        internal static string TaxTypeSimplified5 {
            get {
                return ResourceManager.GetString("TaxTypeSimplified5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на УСН Доход минус Расход. Вывод в формате &quot;УСН Дох-Рас&quot;.
        /// </summary>
        internal static string TaxTypeSimplified6 {
            get {
                return ResourceManager.GetString("TaxTypeSimplified6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Авторский.
        /// </summary>
        internal static string TaxTypeSpecial {
            get {
                return ResourceManager.GetString("TaxTypeSpecial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Токен аутентификации.
        /// </summary>
        internal static string TelemetryAuthToken {
            get {
                return ResourceManager.GetString("TelemetryAuthToken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Собирать метрики OpenTelemetry.
        /// </summary>
        internal static string TelemetryCollectMetrics {
            get {
                return ResourceManager.GetString("TelemetryCollectMetrics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на URL коллектора OpenTelemetry
        ///(например, OtlpEndpoint в iikomiddle.conf.yaml).
        /// </summary>
        internal static string TelemetryCollectorUrl {
            get {
                return ResourceManager.GetString("TelemetryCollectorUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Собирать трейсы OpenTelemetry.
        /// </summary>
        internal static string TelemetryCollectTraces {
            get {
                return ResourceManager.GetString("TelemetryCollectTraces", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Интервал экспорта телеметрии (мс).
        /// </summary>
        internal static string TelemetryExportInterval {
            get {
                return ResourceManager.GetString("TelemetryExportInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неизвестный тип корректировки: {0}..
        /// </summary>
        internal static string UnknownCorrectionType {
            get {
                return ResourceManager.GetString("UnknownCorrectionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на НДС.
        /// </summary>
        internal static string Vat {
            get {
                return ResourceManager.GetString("Vat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Без НДС.
        /// </summary>
        internal static string Vat0 {
            get {
                return ResourceManager.GetString("Vat0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Без НДС.
        /// </summary>
        internal static string VatCodeExport {
            get {
                return ResourceManager.GetString("VatCodeExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на НДС по пониженной ставке 10%.
        /// </summary>
        internal static string VatCodeReduced1 {
            get {
                return ResourceManager.GetString("VatCodeReduced1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на НДС по пониженной ставке 7%.
        /// </summary>
        internal static string VatCodeReduced2 {
            get {
                return ResourceManager.GetString("VatCodeReduced2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на НДС по расчетной ставке 10/110.
        /// </summary>
        internal static string VatCodeReduced3 {
            get {
                return ResourceManager.GetString("VatCodeReduced3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на НДС по расчетной ставке 10/110.
        /// </summary>
        internal static string VatCodeReduced4 {
            get {
                return ResourceManager.GetString("VatCodeReduced4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на НДС 20%.
        /// </summary>
        internal static string VatCodeStandard {
            get {
                return ResourceManager.GetString("VatCodeStandard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на НДС по ставке 0%.
        /// </summary>
        internal static string VatCodeZero {
            get {
                return ResourceManager.GetString("VatCodeZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При обработке чека возникла ошибка: {0}. Чек не будет пробит..
        /// </summary>
        internal static string ZeroChequeErrorFormat {
            get {
                return ResourceManager.GetString("ZeroChequeErrorFormat", resourceCulture);
            }
        }
    }
}
