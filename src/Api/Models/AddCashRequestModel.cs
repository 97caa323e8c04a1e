/*
 * Builds the JSON body of a cash-in request. The operation code is always "ADD_CASH", the amount
 * comes from the pay-in task's sum through ToLongPrice, and whether to print a slip comes from the
 * plugin settings.
 */
using Newtonsoft.Json;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.TJValrilinPlugin.Helpers;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    /// <summary>
    /// Body for the addCash method. formCode is fixed, so callers cannot change it.
    /// </summary>
    sealed class AddCashRequestModel
    {
        /// <summary>
        /// A getter-only property, so Json.NET still writes it and every body carries this fixed
        /// code.
        /// </summary>
        [JsonProperty("formCode")]
        public string FormCode => "ADD_CASH";

        [JsonProperty("shouldPrintSlip")]
        public bool PrintSlip { get; set; }

        [JsonProperty("addAmount")]
        public long AddAmount { get; set; }

        /// <summary>
        /// The amount is converted with ToLongPrice into the device's long units.
        /// </summary>
        public static AddCashRequestModel CreateFrom(PayInTask task, ValrilinSettings settings)
        {
            return new AddCashRequestModel
            {
                AddAmount = task.Sum.ToLongPrice(),
                PrintSlip = settings.PrintSlip.Value
            };
        }
    }
}
