using Newtonsoft.Json;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Helpers;
using Resto.Front.Api.TJValrilinPlugin.Resources;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Resto.Front.Api.TJValrilinPlugin.Api
{
    /// <summary>
    /// Synchronous wrapper over HttpClient for the cash register's JSON API. Every call is a POST
    /// to baseUrl plus a method name, and every failure surfaces as a DeviceException.
    /// </summary>
    internal sealed class ApiClient : IDisposable
    {
        private readonly HttpClient httpClient;
        private readonly JsonSerializerSettings jsonSerializeSettings;

        /// <summary>Базовый URL api-сервера</summary>
        private readonly string baseUrl;

        private bool disposed = false;

        /// <summary>Массив сообщений API, которые мы должны перехватывать из-за особенностей нашего плагина</summary>
        private static readonly string[] apiErrors = new[]
        {
            ApiErrors.InvalidDoc,
            ApiErrors.UnknownError,
        };

        /// <summary>
        /// The URL is normalised to end with "/" so relative method names can be appended by plain
        /// string concatenation.
        /// </summary>
        public ApiClient(string baseUrl)
        {
            // One HttpClient is owned for the life of this instance and released only by Dispose.
            this.httpClient = new HttpClient();

            this.jsonSerializeSettings = new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore
            };

            this.baseUrl = FixUrl(baseUrl);
        }

        /// <summary>
        /// A second call does nothing, so the owner may dispose more than once.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            this.httpClient.Dispose();

            disposed = true;
        }

        public ApiResponse<DeviceStatusResponseModel> GetDeviceStatus(DeviceStatusRequestModel request)
        {
            return this.Post<DeviceStatusRequestModel, DeviceStatusResponseModel>("deviceStatus", request);
        }

        public ApiResponse<OpenSessionResponseModel> OpenSession(OpenSessionRequestModel request)
        {
            return this.Post<OpenSessionRequestModel, OpenSessionResponseModel>("openShift", request);
        }

        public ApiResponse<XReportResponseModel> GetXReport(XReportRequestModel request)
        {
            return this.Post<XReportRequestModel, XReportResponseModel>("getXReport", request);
        }

        public ApiResponse<CloseSessionResponseModel> CloseSession(CloseSessionRequestModel request)
        {
            return this.Post<CloseSessionRequestModel, CloseSessionResponseModel>("closeShift", request);
        }

        public ApiResponse<ReceiptResponseModel> FormReceipt(ReceiptRequestModel request)
        {
            return this.Post<ReceiptRequestModel, ReceiptResponseModel>("formReceipt", request);
        }

        public ApiResponse<CorrectionReceiptResponseModel> FormCorrectionReceipt(CorrectionReceiptRequestModel request)
        {
            return this.Post<CorrectionReceiptRequestModel, CorrectionReceiptResponseModel>("formCorrectionReceipt", request);
        }

        public ApiResponse<PrintByIdReponseModel> PrintByExternalId(PrintByIdRequestModel request)
        {
            // This endpoint returns its payload at the top level of the response rather than under
            // "data", so it needs its own deserializer.
            return this.Post<PrintByIdRequestModel, PrintByIdReponseModel>("getFDByExternalID", request, this.PrintByIdCustomDeserializer);
        }

        public ApiResponse<AddCashResponseModel> AddCash(AddCashRequestModel request)
        {
            return this.Post<AddCashRequestModel, AddCashResponseModel>("addCash", request);
        }

        public ApiResponse<RemoveCashResponseModel> RemoveCash(RemoveCashRequestModel request)
        {
            return this.Post<RemoveCashRequestModel, RemoveCashResponseModel>("removeCash", request);
        }

        public ApiResponse<OpenDrawerResponseModel> OpenDrawer(OpenDrawerRequestModel request)
        {
            return this.Post<OpenDrawerRequestModel, OpenDrawerResponseModel>("openDrawer", request);
        }

        /// <summary>
        /// Blocks on the async call. A caller on a thread with a single-threaded synchronization
        /// context could deadlock if the awaits resumed on that context.
        /// </summary>
        private ApiResponse<TResponse> Post<TRequest, TResponse>(string relativePath, TRequest requestData, Func<string, ApiResponse<TResponse>> customDeserializer = null)
        {
            return this.CallAsync<TRequest, TResponse>(relativePath, HttpMethod.Post, requestData, customDeserializer).GetAwaiter().GetResult();
        }

        private async Task<ApiResponse<TResponseData>> CallAsync<TRequest, TResponseData>(string relativePath, HttpMethod httpMethod, TRequest requestData, Func<string, ApiResponse<TResponseData>> customDeserializer)
        {
            var requestUrl = this.baseUrl + relativePath;

            var request = new HttpRequestMessage(httpMethod, requestUrl);

            var requestContentString = string.Empty;

            // A null request sends no body, and the log below then shows empty content.
            if (requestData != null)
            {
                requestContentString = JsonConvert.SerializeObject(requestData, this.jsonSerializeSettings);
                request.Content = new StringContent(requestContentString, Encoding.UTF8, "application/json");
            }

            // The full request body is logged, including cashier names and amounts.
            PluginContext.Log.Info($"Request: {requestUrl}, content: {requestContentString}");

            HttpResponseMessage response;

            try
            {
                response = await httpClient.SendAsync(request);
            }
            catch (Exception exception)
            {
                // The inner exception usually holds the socket or DNS reason, which is more useful
                // in the message than the generic wrapper text.
                if (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                }

                PluginContext.Log.Error($"Failed to send request: {exception.Message}");

                throw new DeviceException(ValrilinResources.ErrorSendRequestFormat, exception.Message);
            }

            string responseString;
            try
            {
                responseString = await response.Content.ReadAsStringAsync();

                PluginContext.Log.Info($"Response: {responseString}");
            }
            catch (Exception exception)
            {
                PluginContext.Log.Warn($"Failed to read response content: {exception.Message}");
                throw new DeviceException(ValrilinResources.ErrorSendRequestFormat, exception.Message);
            }

            // The body is read before the status is checked so the log captures error bodies too.
            // A non-2xx status still throws without looking at the rc code.
            if (!response.IsSuccessStatusCode)
            {
                if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
                {
                    throw new DeviceException(ValrilinResources.ErrorServiceUnavailable);
                }

                throw new DeviceException(ValrilinResources.HttpErrorFormat, (int)response.StatusCode, response.ReasonPhrase);
            }

            // Empty content on a 2xx response is treated as a device error, not as a null result.
            if (string.IsNullOrEmpty(responseString))
            {
                PluginContext.Log.Warn("Response content is empty");
                throw new DeviceException(ValrilinResources.ErrorEmptyResponse);
            }

            ApiResponse<TResponseData> resultObject;

            try
            {
                resultObject = customDeserializer == null
                    ?
                    JsonConvert.DeserializeObject<ApiResponse<TResponseData>>(responseString)
                    :
                    customDeserializer(responseString);
            }
            catch (Exception exception)
            {
                PluginContext.Log.Warn($"Failed to parse response content: {exception.Message}");
                throw new DeviceException(ValrilinResources.ErrorServerDataFormat);
            }

            // Deserializing the JSON literal "null" gives null without throwing, so it needs its
            // own check.
            if (resultObject == null)
            {
                PluginContext.Log.Warn("Failed to parse response content: empty response");
                throw new DeviceException(ValrilinResources.ErrorServerDataFormat);
            }

            // Only INVALID_DOC and UNKNOWN_ERROR fail here. Any other rc, including "SUCCESS",
            // passes through.
            resultObject.ThrowIfAnyOfSpecifiedErrors(apiErrors);

            return resultObject;
        }

        /// <summary>
        /// The same JSON is parsed twice. The first pass fills rc and message, and the second maps
        /// the whole document onto the data model.
        /// </summary>
        private ApiResponse<PrintByIdReponseModel> PrintByIdCustomDeserializer(string responseString)
        {
            var result = JsonConvert
                .DeserializeObject<ApiResponse<PrintByIdReponseModel>>(responseString);

            if (result == null)
            {
                return null;
            }

            result.Data = JsonConvert
                .DeserializeObject<PrintByIdReponseModel>(responseString);

            return result;
        }

        /// <summary>
        /// Throws NullReferenceException if url is null.
        /// </summary>
        private static string FixUrl(string url)
        {
            return url.EndsWith("/") ? url : url + "/";
        }
    }
}
