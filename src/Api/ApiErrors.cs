/*
 * Maps the device's rc strings to localized error messages and supplies the extension methods that
 * turn an ApiResponse into a DeviceException. Each method returns the response unchanged when it
 * does not throw, so checks chain. Callers choose how strict to be: throw only for listed codes,
 * throw for any mapped code, or throw for anything other than SUCCESS. The same case-insensitive
 * table is used for every message lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Resources;

namespace Resto.Front.Api.TJValrilinPlugin.Api
{
    /// <summary>
    /// Each constant's value is the rc string exactly as the device sends it; comparisons in
    /// this class ignore case.
    /// </summary>
    internal static class ApiErrors
    {
        /// <summary>Возвращается, если в запросе содержится незаполнение обязательное поле или поле имеет некорректный формат / значение.</summary>
        public const string InvalidDoc = "INVALID_DOC";

        /// <summary>Возвращается, если в процессе обработки запроса произошла неизвестная ошибка.</summary>
        public const string UnknownError = "UNKNOWN_ERROR";

        /// <summary>Возвращается, если аппаратная часть (модуль) не активирована (не зарегистрирована в ИФНС)</summary>
        public const string CoreIsNotActivated = "CORE_IS_NOT_ACTIVATED";

        /// <summary>Возвращается, если активация (регистрация в ИФНС) отменена, есть отказ в регистрации, истек срок действия ФН</summary>
        public const string CoreIsBlocked = "CORE_IS_BLOCKED";

        /// <summary>Возвращается, если при открытии смены проверка времени показала, что смена в Фискальном накопителе открыта более 24 часов</summary>
        public const string ShiftTooLong = "SHIFT_TOO_LONG"; 

        /// <summary>Возвращается, если при открытии смены проверка времени показала, что время не синхронизировано с сервером ФНС</summary>
        public const string DatetimeError = "DATETIME_ERROR";

        /// <summary>Возвращается, если при проверке хранилища ключей, установленных на ККТ, произошла ошибка (отсутствует связь с сервером ИФНС или невалиден ключ подписи)</summary>
        public const string KeysError = "KEYS_ERROR";

        /// <summary>Возвращается, если истек срок действия фискального модуля</summary>
        public const string FiscalModuleExpired = "FISCAL_MODULE_EXPIRED";

        /// <summary>Возвращается, если произошла ошибка при попытке получить следующий фискальный документ из фискального модуля</summary>
        public const string FiscalModuleError = "FISCAL_MODULE_ERROR";

        /// <summary>Возвращается, если параметры запроса не проходят проверку на формат и длину ИЛИ телефон/email, указанный в запросе, не является валидным</summary>
        public const string InvalidConsumerContact = "INVALID_CONSUMER_CONTACT";

        /// <summary>Возвращается, если номер склада не соотвествует формату</summary>
        public const string InvalidCustomMessage = "INVALID_COSTOM_MESSAGE";

        /// <summary>Возвращается, если параметры запроса не проходят проверку на формат и длину</summary>
        public const string InvalidBankRrn = "INVALID_BANK_RRN";

        /// <summary>Возвращается, если указанная товарного кода товара не соотвествует формату или имеет длину, не установленную на чтение в КРИ</summary>
        public const string InvalidProductCode = "INVALID_PRODUCT_CODE";

        /// <summary>Возвращается, если сумма позиций больше баланса наличных на ККТ</summary>
        public const string ReceiptSumTooHigh = "RECEIPT_SUM_TOO_HIGH";

        /// <summary>Возвращается, если во время печати записи / чека, ККТ сообщило об ошибке OFFSET ERROR / PAPER END</summary>
        public const string OutOfPaper = "OUT_OF_PAPER";

        /// <summary>Рассчитывается у ККТ перед формированием запроса и просто является одним из условий для фискального документа в целом</summary>
        public const string CashNotEnough = "CASH_NOT_ENOUGH";

        /// <summary>Возвращается, если периферийное устройство не может обработать запрос из-за ограничения периферийного устройства по памяти или структуре JSON</summary>
        public const string DocumentSizeExceeded = "DOCUMENT_SIZE_EXCEEDED";

        /// <summary>Возвращается, если принтер уже печатает, что является обязательным условием для выполнения данного запроса</summary>
        public const string PrinterIsBusy = "PRINTER_IS_BUSY";

        /// <summary>Возвращается, если указанный externalId не соответствует спецификации для данного документа (например, недопустимые символы)</summary>
        public const string InvalidExternalId = "INVALID_EXTERNAL_ID";

        /// <summary>Возвращается, если указанный externalId не уникален в одной смене / обращение id со значением, которое уже было использовано для фискального документа</summary>
        public const string DuplicatedExternalId = "DUPLICATED_EXTERNAL_ID";

        /// <summary>Возвращается, если проверка свободного места в FTS* выявила, что на флеш-памяти модуля недостаточно места (критическая ошибка)</summary>
        public const string OutOfDiskSpaceError = "OUT_OF_DISK_SPACE_ERROR";

        /// <summary>Возвращается, если делается попытка создания чека / регистрации не в то состояние смены, в котором разрешены данные операции. При этом, открытие кассовой смены можно произвести в любом состоянии</summary>
        public const string ShiftMustBeOpened = "SHIFT_MUST_BE_OPENED";

        /// <summary>Возвращается, если над хранилищем выполняется операция, которая требует, чтобы хранилище обязательно было закрыто</summary>
        public const string ShiftMustBeClosed = "SHIFT_MUST_BE_CLOSED";

        /// <summary>Возвращается, если по заданным параметрам в хранилище документ не найден</summary>
        public const string DocumentNotFound = "FD_NOT_FOUND";

        /// <summary>Возвращается, если значение должно быть больше 0</summary>
        public const string ValueIsNegative = "VALUE_IS_NEGATIVE";

        /// <summary>Возвращается, если баланс наличных меньше 0 (чтобы выплатить такую сумму)</summary>
        public const string BalanceIsNegative = "BALANCE_IS_NEGATIVE";

        /// <summary>
        /// The match ignores case, and a null Code matches nothing, so it passes through. A listed
        /// code with no entry in messages falls back to the unknown-code message with the code and
        /// the reply's data type formatted in.
        /// </summary>
        public static ApiResponse<T> ThrowIfAnyOfSpecifiedErrors<T>(this ApiResponse<T> response, IEnumerable<string> expectedErrors)
        {
            if (expectedErrors.Contains(response.Code, StringComparer.OrdinalIgnoreCase))
            {
                if (!messages.TryGetValue(response.Code, out string template))
                {
                    template = string.Format(ValrilinResources.ErrorUnknownResponseCodeFormat, response.Code, typeof(T).Name);
                }

                // Trailing spaces and periods are trimmed before the server text is appended. For
                // example, OUT_OF_PAPER with message "No paper. " becomes the out-of-paper text +
                // ": No paper".
                var message = response.Message?.TrimEnd(' ', '.');
                if (!string.IsNullOrEmpty(message))
                {
                    template = template + ": " + message;
                }

                throw new DeviceException(template);
            }

            return response;
        }

        /// <summary>
        /// Every code in the messages table counts as an error here. SUCCESS and codes not in the
        /// table pass through, and then Data must be non-null.
        /// </summary>
        public static ApiResponse<T> ThrowIfAnyKnownErrorOrEmptyData<T>(this ApiResponse<T> response)
        {
            return response.ThrowIfAnyOfSpecifiedErrors(messages.Keys).ThrowIfEmptyData();
        }

        public static ApiResponse<T> ThrowIfUnsuccessfulOrEmptyData<T>(this ApiResponse<T> response)
        {
            return response.ThrowIfUnsuccessful().ThrowIfEmptyData();
        }

        /// <summary>
        /// Stricter than the table check: any code other than SUCCESS throws, including codes the
        /// table does not know. The server's message text is not appended here.
        /// </summary>
        public static ApiResponse<T> ThrowIfUnsuccessful<T>(this ApiResponse<T> response)
        {
            if (!string.Equals(response.Code, "SUCCESS", StringComparison.OrdinalIgnoreCase))
            {
                if (response.Code is null || !messages.TryGetValue(response.Code, out string template))
                {
                    template = string.Format(ValrilinResources.ErrorUnknownResponseCodeFormat, response.Code, typeof(T).Name);
                }

                throw new DeviceException(template);
            }

            return response;
        }

        /// <summary>
        /// Guards replies whose payload is required; a present but empty object still passes.
        /// </summary>
        public static ApiResponse<T> ThrowIfEmptyData<T>(this ApiResponse<T> response)
        {
            if (response.Data == null)
            {
                throw new DeviceException(ValrilinResources.ErrorEmptyResponse);
            }

            return response;
        }

        /// <summary>
        /// Uses an OrdinalIgnoreCase comparer, so "out_of_paper" and "OUT_OF_PAPER" find the same
        /// entry. The keys of this table are the known set used by ThrowIfAnyKnownErrorOrEmptyData.
        /// </summary>
        static readonly Dictionary<string, string> messages = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { InvalidDoc, ValrilinResources.ErrorInvalidDocFormat },
            { UnknownError, ValrilinResources.ErrorUnknownErrorFormat },
            { CoreIsNotActivated, ValrilinResources.ErrorCoreIsNotActivatedFormat },
            { CoreIsBlocked, ValrilinResources.ErrorCoreIsBlockedFormat },
            { ShiftTooLong, ValrilinResources.ErrorShiftTooLongFormat },
            { DatetimeError, ValrilinResources.ErrorDatetimeErrorFormat },
            { KeysError, ValrilinResources.ErrorKeysErrorFormat },
            { FiscalModuleExpired, ValrilinResources.ErrorFiscalModuleExpiredFormat },
            { FiscalModuleError, ValrilinResources.ErrorFiscalModuleErrorFormat },
            { InvalidConsumerContact, ValrilinResources.ErrorInvalidConsumerContactFormat },
            { InvalidCustomMessage, ValrilinResources.ErrorInvalidCustomMessageFormat },
            { InvalidBankRrn, ValrilinResources.ErrorInvalidBankRrnFormat },
            { InvalidProductCode, ValrilinResources.ErrorInvalidProductCodeFormat },
            { ReceiptSumTooHigh, ValrilinResources.ErrorReceiptSumTooHighFormat },
            { OutOfPaper, ValrilinResources.ErrorOutOfPaperFormat },
            { CashNotEnough, ValrilinResources.ErrorCashNotEnoughFormat },
            { DocumentSizeExceeded, ValrilinResources.ErrorDocumentSizeExceededFormat },
            { PrinterIsBusy, ValrilinResources.ErrorPrinterIsBusyFormat },
            { InvalidExternalId, ValrilinResources.ErrorInvalidExternalIdFormat },
            { DuplicatedExternalId, ValrilinResources.ErrorDuplicatedExternalIdFormat },
            { OutOfDiskSpaceError, ValrilinResources.ErrorOutOfDiskSpaceFormat },
            { ShiftMustBeOpened, ValrilinResources.ErrorShiftMustBeOpenedFormat },
            { ShiftMustBeClosed, ValrilinResources.ErrorShiftMustBeClosedFormat },
            { DocumentNotFound, ValrilinResources.ErrorDocumentNotFoundFormat },
            { ValueIsNegative, ValrilinResources.ErrorValueIsNegativeFormat },
            { BalanceIsNegative, ValrilinResources.ErrorBalanceIsNegativeFormat }
        };
    }
}
