/*
 * Sends each device command as a JSON POST to a path under a base URL and returns the parsed {rc,
 * data, message} envelope. Every public method blocks on CallAsync, which goes through a fixed
 * chain: serialize, log, send, read the body, check the HTTP status, then deserialize. Any
 * transport, HTTP, empty-body or parse failure becomes a DeviceException. Of the device's own
 * error codes, only INVALID_DOC and UNKNOWN_ERROR are thrown here; every other rc is returned for
 * the caller to check with the ApiErrors helpers.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Resources;

namespace Resto.Front.Api.TJValrilinPlugin.Api
{
    sealed class ApiClient : IApiClient, IDisposable
    {
        /// <summary>
        /// The client takes ownership of the given HttpClient, which Dispose closes. baseUrl must
        /// be non-null, because FixUrl calls EndsWith on it.
        /// </summary>
        public ApiClient(string baseUrl, ILog log, HttpClient httpClient)
        {
            this.httpClient = httpClient;
            this.log = log;
            this.jsonSerializeSettings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            this.baseUrl = FixUrl(baseUrl);
        }

        /// <summary>
        /// Repeated calls do nothing after the first. The shared HttpClient is disposed with this
        /// object, so it must not be reused afterwards.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            httpClient.Dispose();
            disposed = true;
        }

        public ApiResponse<DeviceStatusResponseModel> GetDeviceStatus(DeviceStatusRequestModel request)
        {
            return this.Post<DeviceStatusRequestModel, DeviceStatusResponseModel>("deviceStatus", request);
        }

        public ApiResponse<OpenSessionResponseModel> OpenSession(OpenSessionRequestModel request)
        {
            return Post<OpenSessionRequestModel, OpenSessionResponseModel>("openShift", request);
        }

        public ApiResponse<XReportResponseModel> GetXReport(XReportRequestModel request)
        {
            return Post<XReportRequestModel, XReportResponseModel>("getXReport", request);
        }

        public ApiResponse<CloseSessionResponseModel> CloseSession(CloseSessionRequestModel request)
        {
            return Post<CloseSessionRequestModel, CloseSessionResponseModel>("closeShift", request);
        }

        public ApiResponse<ReceiptResponseModel> FormReceipt(ReceiptRequestModel request)
        {
            return Post<ReceiptRequestModel, ReceiptResponseModel>("formReceipt", request);
        }

        public ApiResponse<CorrectionReceiptResponseModel> FormCorrectionReceipt(
            CorrectionReceiptRequestModel request)
        {
            return Post<CorrectionReceiptRequestModel, CorrectionReceiptResponseModel>("formCorrectionReceipt", request);
        }

        public ApiResponse<PrintByIdReponseModel> PrintByExternalId(PrintByIdRequestModel request)
        {
            // This reply needs PrintByIdCustomDeserializer, because its document fields are read
            // from the top level of the JSON rather than from "data".
            return Post<PrintByIdRequestModel, PrintByIdReponseModel>("getFDByExternalID", request, PrintByIdCustomDeserializer);
        }
        public ApiResponse<AddCashResponseModel> AddCash(AddCashRequestModel request)
        {
            return Post<AddCashRequestModel, AddCashResponseModel>("addCash", request);
        }

        public ApiResponse<RemoveCashResponseModel> RemoveCash(RemoveCashRequestModel request)
        {
            return Post<RemoveCashRequestModel, RemoveCashResponseModel>("removeCash", request);
        }

        public ApiResponse<OpenDrawerResponseModel> OpenDrawer(OpenDrawerRequestModel request)
        {
            return Post<OpenDrawerRequestModel, OpenDrawerResponseModel>("openDrawer", request);
        }

        /// <summary>
        /// Blocks the calling thread until the async call completes, so every public method is
        /// synchronous for the host. A caller on a thread with a single-threaded synchronization
        /// context could deadlock if the awaits resumed on that context.
        /// </summary>
        ApiResponse<TResponse> Post<TRequest, TResponse>(string relativePath, TRequest requestData, Func<string, ApiResponse<TResponse>> customDeserializer = null)
        {
            return CallAsync(relativePath, HttpMethod.Post, requestData, customDeserializer).GetAwaiter().GetResult();
        }

        async Task<ApiResponse<TResponseData>> CallAsync<TRequest, TResponseData>(string relativePath, HttpMethod httpMethod, TRequest requestData, Func<string, ApiResponse<TResponseData>> customDeserializer)
        {
            var url = baseUrl + relativePath;
            using var request = new HttpRequestMessage(httpMethod, url);
            var requestContent = string.Empty;
            if (requestData != null)
            {
                // With NullValueHandling.Ignore, null properties are left out of the body instead
                // of being sent as null. A null requestData sends no body and logs an empty
                // content string.
                requestContent = JsonConvert.SerializeObject(requestData, jsonSerializeSettings);
                request.Content = new StringContent(requestContent, Encoding.UTF8, "application/json");
            }

            log.Info($"Request: {url}, content: {requestContent}");
            HttpResponseMessage response;
            try
            {
                response = await httpClient.SendAsync(request);
            }
            catch (Exception ex)
            {
                // When the send failure wraps another exception, the inner exception's message is
                // logged and reported instead of the outer one.
                if (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }

                log.Error($"Failed to send request: {ex.Message}");
                throw new DeviceException(ValrilinResources.ErrorSendRequestFormat, ex.Message);
            }

            // Released when the call returns or throws below.
            using var responseMessage = response;

            string responseString;
            try
            {
                // The body is read before the status is checked, so the device's reply is logged
                // even when the HTTP status is an error.
                responseString = await response.Content.ReadAsStringAsync();
                log.Info($"Response: {responseString}");
            }
            catch (Exception ex)
            {
                log.Warn($"Failed to read response content: {ex.Message}");
                throw new DeviceException(ValrilinResources.ErrorSendRequestFormat, ex.Message);
            }

            // HTTP 503 gets its own service-unavailable message. Any other non-2xx status is
            // reported with its numeric code and reason phrase, for example 404 and "Not Found".
            if (!response.IsSuccessStatusCode)
            {
                if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
                {
                    throw new DeviceException(ValrilinResources.ErrorServiceUnavailable);
                }
                else
                {
                    throw new DeviceException(ValrilinResources.HttpErrorFormat, (int) response.StatusCode, response.ReasonPhrase);
                }
            }

            // A 2xx reply with an empty body counts as an error, so callers never receive a
            // response that was not parsed.
            if (string.IsNullOrEmpty(responseString))
            {
                log.Warn("Response content is empty");
                throw new DeviceException(ValrilinResources.ErrorEmptyResponse);
            }

            ApiResponse<TResponseData> responseData;
            try
            {
                // Any exception from either deserializer is reported as a server data-format
                // error. The original exception text is only written to the log.
                responseData = customDeserializer != null ? customDeserializer(responseString) : JsonConvert.DeserializeObject<ApiResponse<TResponseData>>(responseString);
            }
            catch (Exception ex)
            {
                log.Warn($"Failed to parse response content: {ex.Message}");
                throw new DeviceException(ValrilinResources.ErrorServerDataFormat);
            }

            // A body that parses to null, such as the JSON literal null, is rejected the same way
            // as an unparsable one.
            if (responseData == null)
            {
                log.Warn("Failed to parse response content: empty response");
                throw new DeviceException(ValrilinResources.ErrorServerDataFormat);
            }

            // Only the codes in apiErrors throw at this point; every other rc, including SUCCESS
            // and business errors, reaches the caller.
            responseData.ThrowIfAnyOfSpecifiedErrors(apiErrors);

            return responseData;
        }

        /// <summary>
        /// The same JSON is parsed twice: once for rc and message, and once as the document model
        /// itself. The second result replaces Data, so whatever "data" held is discarded. A null
        /// envelope is returned as null, which CallAsync then rejects.
        /// </summary>
        ApiResponse<PrintByIdReponseModel> PrintByIdCustomDeserializer(string responseString)
        {
            var result = JsonConvert.DeserializeObject<ApiResponse<PrintByIdReponseModel>>(responseString);
            if (result == null)
            {
                return null;
            }

            result.Data = JsonConvert.DeserializeObject<PrintByIdReponseModel>(responseString);
            return result;
        }

        static string FixUrl(string url)
        {
            return !url.EndsWith("/") ? $"{url}/" : url;
        }

        readonly HttpClient httpClient;

        readonly ILog log;

        readonly JsonSerializerSettings jsonSerializeSettings;

        /// <summary>Базовый URL api-сервера</summary>
        readonly string baseUrl;

        bool disposed;

        /// <summary>Массив сообщений API, которые мы должны перехватывать из-за особенностей нашего плагина</summary>
        /// <remarks>
        /// The rc values that CallAsync treats as failures for every command, whatever the caller
        /// checks afterwards.
        /// </remarks>
        static readonly string[] apiErrors =
        {
            ApiErrors.InvalidDoc,
            ApiErrors.UnknownError
        };
    }
}
