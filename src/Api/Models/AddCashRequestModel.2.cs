using Newtonsoft.Json;
using Resto.Front.Api.TJValrilinPlugin.Helpers;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    /// <summary>
    /// Body for the addCash method. formCode is fixed, so callers cannot change it.
    /// </summary>
    internal sealed class AddCashRequestModel
    {
        [JsonProperty("formCode")]
        public string FormCode
        {
            get
            {
                return "ADD_CASH";
            }
        }

        [JsonProperty("shouldPrintSlip")]
        public bool PrintSlip
        {
            get;
            set;
        }

        [JsonProperty("addAmount")]
        public long AddAmount
        {
            get;
            set;
        }

        /// <summary>
        /// Throws if settings.PrintSlip has no value. The amount is converted with ToLongPrice into
        /// the device's long units.
        /// </summary>
        public static AddCashRequestModel CreateFrom(Data.Device.Tasks.PayInTask task, ValrilinSettings settings)
        {
            return new AddCashRequestModel
            {                
                AddAmount = task.Sum.ToLongPrice(),
                PrintSlip = settings.PrintSlip.Value
            };
        }
    }
}
