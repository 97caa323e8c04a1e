/*
 * Builds the request body for closing a shift: CreateFrom takes the cashier name from the user,
 * the id from the ZReportTask and the slip flag from ValrilinSettings, and Newtonsoft.Json writes
 * the result under the listed keys.
 */
using Newtonsoft.Json;

namespace Resto.Front.Api.TJValrilinPlugin.Api.Models
{
    internal sealed class CloseSessionRequestModel
    {
        /// <summary>
        /// FormCode has only a getter, yet it is still serialized, so every request carries the
        /// same fixed form code.
        /// </summary>
        [JsonProperty("formCode")]
        public string FormCode
        {
            get
            {
                return "CLOSE_SHIFT";
            }
        }

        [JsonProperty("shouldPrintSlip")]
        public bool PrintSlip
        {
            get;
            set;
        }

        [JsonProperty("cashier")]
        public string Cashier
        {
            get;
            set;
        }

        [JsonProperty("externalId")]
        public string ExternalId
        {
            get;
            set;
        }

        [JsonProperty("customMessage")]
        public string CustomMessage
        {
            get;
            set;
        }

        [JsonProperty("printZeroData")]
        public bool PrintZeroData
        {
            get;
            set;
        }

        /// <summary>
        /// A null task Id yields a null ExternalId; CustomMessage is left null and PrintZeroData is
        /// set to false.
        /// </summary>
        public static CloseSessionRequestModel CreateFrom(Data.Device.Tasks.ZReportTask task, Data.Security.IUser cashier, ValrilinSettings settings)
        {
            return new CloseSessionRequestModel
            {                
                Cashier = cashier.Name,
                ExternalId = task.Id?.ToString(),
                PrintSlip = settings.PrintSlip.Value,
                PrintZeroData = false,
            };
        }
    }
}
