/*
 * Turns a correction task's DocumentDate and DocumentNumber into the reference to the original
 * receipt, rejecting a missing or badly formatted date with a DeviceException whose message comes
 * from ValrilinResources.
 */
using Newtonsoft.Json;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Resources;
using System;
using System.Globalization;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    internal sealed class CorrectionReceiptReasonModel
    {
        /// <summary>
        /// The date must match this pattern exactly, with a 24-hour clock and a space before the
        /// time; a value without seconds fails to parse.
        /// </summary>
        private const string DocumentDateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>Unix-время оригинального чека</summary>
        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }

        /// <summary>Номер оригинального чека</summary>
        [JsonProperty("orderNumber")]
        public string OrderNumber { get; set; }

        public static CorrectionReceiptReasonModel CreateFrom(Ffd11CorrectionTask task)
        {
            // Null, empty and whitespace-only dates are caught before parsing so they get their
            // own message.
            if (string.IsNullOrWhiteSpace(task.DocumentDate))
            {
                throw new DeviceException(ValrilinResources.DocumentDateIsNotSpecified);
            }

            var isValidDateTime = DateTime.TryParseExact(task.DocumentDate,
                                                         DocumentDateFormat,
                                                         CultureInfo.InvariantCulture,
                                                         DateTimeStyles.None,
                                                         out var documentDate);

            if (!isValidDateTime)
            {
                throw new DeviceException(string.Format(ValrilinResources.DocumentDateHasWrongFormat, task.DocumentDate, DocumentDateFormat));
            }

            // DateTimeStyles.None gives an Unspecified kind, so DateTimeOffset applies the host's
            // local offset and the Unix seconds depend on the machine's time zone.
            return new CorrectionReceiptReasonModel()
            {
                Timestamp = new DateTimeOffset(documentDate).ToUnixTimeSeconds(),
                OrderNumber = task.DocumentNumber,
            };
        }
    }
}
