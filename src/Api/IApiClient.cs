/*
 * Declares the calls the plug-in makes to the fiscal device, each taking one request model and
 * returning a typed response; a client is IDisposable, so its owner must release it when done.
 */
using System;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;

namespace Resto.Front.Api.TJValrilinPlugin.Api
{
    /// <summary>
    /// The fiscal device's HTTP API: one call per device method, each returning the parsed {rc,
    /// data, message} envelope.
    /// </summary>
    internal interface IApiClient : IDisposable
    {
        ApiResponse<DeviceStatusResponseModel> GetDeviceStatus(DeviceStatusRequestModel request);

        ApiResponse<OpenSessionResponseModel> OpenSession(OpenSessionRequestModel request);

        ApiResponse<XReportResponseModel> GetXReport(XReportRequestModel request);

        ApiResponse<CloseSessionResponseModel> CloseSession(CloseSessionRequestModel request);

        /// <summary>
        /// ReceiptsProcessingService calls this only after saving the operation as Sended, and
        /// copies the reply's data into the stored operation once ThrowIfUnsuccessful passes.
        /// </summary>
        ApiResponse<ReceiptResponseModel> FormReceipt(ReceiptRequestModel request);

        ApiResponse<CorrectionReceiptResponseModel> FormCorrectionReceipt(CorrectionReceiptRequestModel request);

        /// <summary>
        /// ReceiptsProcessingService uses this call to check whether a receipt with the stored
        /// ExternalId already exists before sending it again; a not-found reply sets the operation
        /// back to New.
        /// </summary>
        ApiResponse<PrintByIdReponseModel> PrintByExternalId(PrintByIdRequestModel request);

        ApiResponse<AddCashResponseModel> AddCash(AddCashRequestModel request);

        ApiResponse<RemoveCashResponseModel> RemoveCash(RemoveCashRequestModel request);

        ApiResponse<OpenDrawerResponseModel> OpenDrawer(OpenDrawerRequestModel request);
    }
}
