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
    static class ApiErrors
    {
        /// <summary>
        /// Each constant's value is the rc string exactly as the device sends it; comparisons in
        /// this class ignore case.
        /// </summary>
        public const string InvalidDoc = "INVALID_DOC";

        public const string UnknownError = "UNKNOWN_ERROR";

        public const string CoreIsNotActivated = "CORE_IS_NOT_ACTIVATED";

        public const string CoreIsBlocked = "CORE_IS_BLOCKED";
        
        public const string ShiftTooLong = "SHIFT_TOO_LONG";

        public const string DatetimeError = "DATETIME_ERROR";

        public const string KeysError = "KEYS_ERROR";

        public const string FiscalModuleExpired = "FISCAL_MODULE_EXPIRED";
        
        public const string FiscalModuleError = "FISCAL_MODULE_ERROR";

        public const string InvalidConsumerContact = "INVALID_CONSUMER_CONTACT";
        
        public const string InvalidCustomMessage = "INVALID_COSTOM_MESSAGE";
        
        public const string InvalidBankRrn = "INVALID_BANK_RRN";

        public const string InvalidProductCode = "INVALID_PRODUCT_CODE";

        public const string ReceiptSumTooHigh = "RECEIPT_SUM_TOO_HIGH";
        
        public const string OutOfPaper = "OUT_OF_PAPER";

        public const string CashNotEnough = "CASH_NOT_ENOUGH";
        
        public const string DocumentSizeExceeded = "DOCUMENT_SIZE_EXCEEDED";

        public const string PrinterIsBusy = "PRINTER_IS_BUSY";
        
        public const string InvalidExternalId = "INVALID_EXTERNAL_ID";
        
        public const string DuplicatedExternalId = "DUPLICATED_EXTERNAL_ID";
        
        public const string OutOfDiskSpaceError = "OUT_OF_DISK_SPACE_ERROR";
        
        public const string ShiftMustBeOpened = "SHIFT_MUST_BE_OPENED";
        
        public const string ShiftMustBeClosed = "SHIFT_MUST_BE_CLOSED";
        
        public const string DocumentNotFound = "FD_NOT_FOUND";

        public const string ValueIsNegative = "VALUE_IS_NEGATIVE";

        public const string BalanceIsNegative = "BALANCE_IS_NEGATIVE";

        /// <summary>
        /// The match ignores case, and a null Code matches nothing, so it passes through. A listed
        /// code with no entry in messages falls back to the unknown-code message with the code
        /// formatted in.
        /// </summary>
        public static ApiResponse<T> ThrowIfAnyOfSpecifiedErrors<T>(this ApiResponse<T> response, IEnumerable<string> expectedErrors)
        {
            if (expectedErrors.Contains(response.Code, StringComparer.OrdinalIgnoreCase))
            {
                if (!messages.TryGetValue(response.Code, out string template))
                {
                    template = string.Format(ValrilinResources.ErrorUnknownResponseCodeFormat, response.Code);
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
                if (!messages.TryGetValue(response.Code, out string template))
                {
                    template = string.Format(ValrilinResources.ErrorUnknownResponseCodeFormat, response.Code);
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
