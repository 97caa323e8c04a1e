/*
 * Connects the restaurant front-end's cash-register contract to a fiscal device reached over HTTP.
 * Start builds the device's base URL from the settings, creates the API client through the factory
 * and queries the device status, which fills a cached status object. Every device operation first
 * checks that the client exists. It then builds a request model from the task and settings, sends
 * it, and lets ApiErrors throw on failure. Afterwards it updates the cached status and returns a
 * result seeded with the cached serial number and the current time. Setup stops the device, swaps
 * in the new settings and restarts it when required.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Devices;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Extensions;
using Resto.Front.Api.TJValrilinPlugin.Models;
using Resto.Front.Api.TJValrilinPlugin.Resources;
using Resto.Front.Api.TJValrilinPlugin.Services;
using Resto.Front.Api.UI;
using CloseSessionRequestModel = Resto.Front.Api.TJValrilinPlugin.Api.Models.CloseSessionRequestModel;
using CloseSessionResponseModel = Resto.Front.Api.TJValrilinPlugin.Api.Models.CloseSessionResponseModel;
using OpenSessionRequestModel = Resto.Front.Api.TJValrilinPlugin.Api.Models.OpenSessionRequestModel;
using OpenSessionResponseModel = Resto.Front.Api.TJValrilinPlugin.Api.Models.OpenSessionResponseModel;
using DeviceInfo = Resto.Front.Api.Data.Device.Results.DeviceInfo;
using AddCashRequestModel = Resto.Front.Api.TJValrilinPlugin.Api.Models.AddCashRequestModel;
using AddCashResponseModel = Resto.Front.Api.TJValrilinPlugin.Api.Models.AddCashResponseModel;
using RemoveCashRequestModel = Resto.Front.Api.TJValrilinPlugin.Api.Models.RemoveCashRequestModel;
using RemoveCashResponseModel = Resto.Front.Api.TJValrilinPlugin.Api.Models.RemoveCashResponseModel;
using CorrectionReceiptRequestModel = Resto.Front.Api.TJValrilinPlugin.Api.Models.CorrectionReceiptRequestModel;
using CorrectionReceiptResponseModel = Resto.Front.Api.TJValrilinPlugin.Api.Models.CorrectionReceiptResponseModel;

namespace Resto.Front.Api.TJValrilinPlugin
{
    /// <summary>
    /// Фискальный регистратор ФИСКАТ
    /// </summary>
    internal sealed class CashRegister : IFfdCashRegister
    {
        private readonly ILog log;
        private readonly ReceiptsProcessingService receiptsService;
        /// <summary>
        /// Takes the base URL and the log and returns a client; the default builds an ApiClient.
        /// </summary>
        private readonly Func<string, ILog, IApiClient> apiClientFactory;

        /// <summary>
        /// GetDeviceInfo prefers this text over the state-derived text whenever it is non-null;
        /// SetState overwrites it on every transition.
        /// </summary>
        private string statusMessage;
        private ValrilinSettings settings;
        /// <summary>
        /// Created on the first successful status query in Start and mutated in place by later
        /// operations. Stop does not clear it, so it survives a restart.
        /// </summary>
        private CashRegisterStatus cashRegisterStatus;
        /// <summary>
        /// Null means the device is not started; CheckDeviceIsStarted relies on this, and Stop
        /// resets it to null.
        /// </summary>
        private IApiClient apiClient;

        private Data.Device.State state = Data.Device.State.Stopped;

        /// <summary>
        /// Shared by all instances and reported to the host through GetQueryInfo; ids "0" and "1"
        /// map to the cash and card names.
        /// </summary>
        public static List<FiscalRegisterPaymentType> PaymentTypes { get; } = new List<FiscalRegisterPaymentType>
        {
            new FiscalRegisterPaymentType
            {
                Id = "0", 
                Name = ValrilinResources.CashPaymentType
            },
            new FiscalRegisterPaymentType
            {
                Id = "1", 
                Name = ValrilinResources.CardPaymentType
            }
        };

        /// <summary>
        /// Always empty, so GetQueryInfo reports no tax items.
        /// </summary>
        public static List<FiscalRegisterTaxItem> TaxItems { get; } = new List<FiscalRegisterTaxItem>();

        /// <summary>
        /// All text, image, barcode and logo printing is switched off, and every font is 42
        /// characters wide. GetCashRegisterDriverParameters returns this same instance on every
        /// call.
        /// </summary>
        private static readonly CashRegisterDriverParameters DefaultCashRegisterDriverParameters = new CashRegisterDriverParameters
        {
            CanPrintBarcode = false,
            CanPrintImage = false,
            CanPrintLogo = false,
            CanPrintQRCode = false,
            CanPrintText = false,
            CanUseFontSizes = false,
            Dpi = null,
            Font0Width = 42,
            Font1Width = 42,
            Font2Width = 42,
            IsCustomDuplicateCheckSupported = true,
            PrintDetailedChequeWithPrepay = true,
        };

        /// <summary>
        /// Only stores dependencies; no connection is made until Start. Passing a factory replaces
        /// how the API client is built; otherwise DefaultApiClientFactory is used.
        /// </summary>
        public CashRegister(Guid deviceId, ValrilinSettings settings, ILog log, ReceiptsProcessingService receiptsService, Func<string, ILog, IApiClient> apiClientFactory = null)
        {
            SetState(Data.Device.State.Stopped);

            DeviceId = deviceId;
            this.log = log;
            this.settings = settings;
            this.receiptsService = receiptsService;
            this.apiClientFactory = apiClientFactory ?? DefaultApiClientFactory;
        }

        /// <summary>
        /// Every client gets its own HttpClient, and Stop disposes the client.
        /// </summary>
        private static IApiClient DefaultApiClientFactory(string baseUrl, ILog log) =>
            new ApiClient(baseUrl, log, new HttpClient());

        #region IDevice

        public Guid DeviceId { get; }

        public string DeviceName => ValrilinResources.FiscalRegisterName;

        public DeviceInfo GetDeviceInfo()
        {
            // The switch only supplies the text when statusMessage is null; Stopping and other
            // states map to an empty string.
            var stateString = statusMessage ?? state switch
            {
                Data.Device.State.Started => ValrilinResources.DeviceStartedState,
                Data.Device.State.Stopped => ValrilinResources.DeviceStoppedState,
                Data.Device.State.Starting => ValrilinResources.DeviceStartingState,
                _ => string.Empty
            };

            return new Data.Device.Results.DeviceInfo { State = state, Comment = stateString, Settings = settings.CashRegisterSettings };
        }

        public void Start()
        {
            log.MethodStarted();

            SetState(Data.Device.State.Starting);

            try
            {
                var baseUrl = string.Format("http://{0}:{1}/api/", settings.DeviceIP.Value, settings.DevicePort.Value);
                apiClient = apiClientFactory(baseUrl, log);

                // The status query doubles as a connectivity check; any failure here is caught
                // below.
                UpdateCashRegisterStatus();
            }
            catch (Exception exception)
            {
                log.Error($"Failed to start with error {exception.Message}");
                // Stop disposes and nulls the half-built client, so later operations fail with
                // DeviceNotStartedException rather than use it.
                Stop();

                // The host sees a DeviceException carrying only the original message.
                throw new DeviceException(exception.Message);
            }

            // Reached only when the client was created and the status query succeeded.
            SetState(Data.Device.State.Started);

            log.MethodFinished();
        }

        public void Stop()
        {
            log.MethodStarted();

            SetState(Data.Device.State.Stopping);

            try
            {
                // Dispose errors are swallowed so Stop always reaches the Stopped state.
                apiClient?.Dispose();
            }
            catch { }

            apiClient = null;

            SetState(Data.Device.State.Stopped);

            log.MethodFinished();
        }

        public void Setup(DeviceSettings newSettings)
        {
            if (newSettings is null)
            {
                throw new ArgumentNullException(nameof(newSettings));
            }

            log.MethodStarted();

            // Computed before Stop, because Stop forces the state to Stopped and the earlier
            // Started state would be lost.
            var needRestart = newSettings.Autorun || state == Data.Device.State.Started;

            Stop();

            // The host's settings must be CashRegisterSettings; any other type throws
            // InvalidCastException here, after the device has already been stopped.
            var cashRegisterSettings = (CashRegisterSettings)newSettings;
            settings = new ValrilinSettings(cashRegisterSettings);

            if (needRestart)
            {
                Start();
            }

            log.MethodFinished();
        }

        public void RemoveDevice()
        {
            Stop();
        }

        #endregion

        #region ICashRegister

        public CashRegisterResult DoCheque(ChequeTask chequeTask, IViewManager viewManager, IOperationDataContext context, IOperationService operationService)
        {
            log.MethodStarted();

            CheckDeviceIsStarted();

            // Building and sending the receipt is delegated to ReceiptsProcessingService, which
            // gets the current client and settings.
            var data = receiptsService.DoCheque(apiClient, settings, context, chequeTask, log, operationService);

            // The status is updated before BuildSuccessResult, so the result carries the serial
            // number from this response.
            cashRegisterStatus.UpdateWith(data);

            var cashRegisterResult = BuildSuccessResult().UpdateWith(data);

            log.MethodFinished();

            return cashRegisterResult;
        }

        /// <summary>
        /// Does not contact the device; it returns the cached serial number and the current time,
        /// and it skips the started check, but needs the status of an earlier successful start.
        /// </summary>
        public CashRegisterResult GetCashRegisterData()
        {
            log.MethodStarted();

            if (cashRegisterStatus is null)
            {
                throw new DeviceNotStartedException();
            }

            var cashRegisterResult = BuildSuccessResult();

            log.MethodFinished();

            return cashRegisterResult;
        }

        public CashRegisterResult DoZReport(ICafeSession cafeSession, ZReportTask task, IUser cashier, IViewManager viewManager)
        {
            log.MethodStarted();

            CheckDeviceIsStarted();

            // Unlike the other requests, the close-shift request also takes the cashier.
            var requestModel = CloseSessionRequestModel.CreateFrom(task, cashier, settings);

            var response = apiClient.CloseSession(requestModel);

            // A shift that is already closed counts as success: the cached status is marked closed
            // and a result without report data is returned.
            if (response.IsSessionAlreadyClosed())
            {
                cashRegisterStatus.SetSessionIsClosed();
                log.MethodFinished();

                return BuildSuccessResult();
            }

            // Only reached when the shift was not already closed; any other failure, or a response
            // with no data, throws here.
            ApiErrors.ThrowIfUnsuccessfulOrEmptyData(response);

            cashRegisterStatus.UpdateWith(response.Data);

            var cashRegisterResult = BuildSuccessResult().UpdateWith(response.Data);
            log.MethodFinished();

            return cashRegisterResult;
        }

        public CashRegisterStatus GetCashRegisterStatus(GetCashRegisterStatusTask task)
        {
            log.MethodStarted();

            CheckDeviceIsStarted();

            if (cashRegisterStatus is null)
            {
                throw new DeviceException(ValrilinResources.ErrorEmptyResponse);
            }

            log.MethodFinished();

            // Returns the cached object itself rather than a fresh device query, so later
            // operations change what the caller holds.
            return cashRegisterStatus;
        }

        public CashRegisterResult DoXReport(XReportTask task, IUser cashier, IViewManager viewManager)
        {
            log.MethodStarted();

            CheckDeviceIsStarted();

            // The X-report request is built from the settings alone, and this report leaves the
            // cached status unchanged.
            var requestModel = XReportRequestModel.CreateDefault(settings);

            var response = apiClient.GetXReport(requestModel);

            ApiErrors.ThrowIfUnsuccessfulOrEmptyData(response);

            var cashRegisterResult = BuildSuccessResult().UpdateWith(response.Data);

            log.MethodFinished();

            return cashRegisterResult;
        }

        public CashRegisterResult PrintText(PrintTextTask task, IUser cashier, IViewManager viewManager)
        {
            throw new NotSupportedException();
        }

        public CashRegisterResult DoOpenSession(OpenSessionTask task, IUser cashier, IViewManager viewManager)
        {
            log.MethodStarted();

            CheckDeviceIsStarted();

            var requestModel = OpenSessionRequestModel.CreateFrom(task, settings);

            var response = apiClient.OpenSession(requestModel);

            var cashRegisterResult = BuildSuccessResult();

            // An already-open shift is treated as success, mirroring the already-closed case in
            // DoZReport.
            if (response.IsSessionAlreadyOpened())
            {
                cashRegisterStatus.SetSessionIsOpened();
                log.MethodFinished();

                return cashRegisterResult;
            }

            ApiErrors.ThrowIfUnsuccessfulOrEmptyData(response);

            cashRegisterStatus.UpdateWith(response.Data);

            cashRegisterResult = cashRegisterResult.UpdateWith(response.Data);

            log.MethodFinished();

            return cashRegisterResult;
        }

        #region PayInOut

        public CashRegisterResult DoPayIn(PayInTask task, IUser cashier, IViewManager viewManager)
        {
            log.MethodStarted();

            CheckDeviceIsStarted();

            var requestModel = AddCashRequestModel.CreateFrom(task, settings);

            var response = apiClient.AddCash(requestModel);

            // Only success is checked here; the response data is not used and the cached status is
            // not updated.
            ApiErrors.ThrowIfUnsuccessful(response);

            var cashRegisterResult = BuildSuccessResult();

            log.MethodFinished();

            return cashRegisterResult;
        }

        public CashRegisterResult DoPayOut(PayOutTask task, IUser cashier, IViewManager viewManager)
        {
            log.MethodStarted();

            CheckDeviceIsStarted();

            var requestModel = RemoveCashRequestModel.CreateFrom(task, settings);

            var response = apiClient.RemoveCash(requestModel);

            // Same pattern as DoPayIn: a cash withdrawal changes neither the cached status nor the
            // result.
            ApiErrors.ThrowIfUnsuccessful(response);

            var cashRegisterResult = BuildSuccessResult();

            log.MethodFinished();

            return cashRegisterResult;
        }

        #endregion

        public void OpenDrawer(IUser cashier, IViewManager viewManager)
        {
            log.MethodStarted();

            CheckDeviceIsStarted();

            var requestModel = OpenDrawerRequestModel.Create();

            var response = apiClient.OpenDrawer(requestModel);

            ApiErrors.ThrowIfUnsuccessful(response);

            log.MethodFinished();
        }

        /// <summary>
        /// Reports the drawer as open on every call; the device is not queried.
        /// </summary>
        public bool IsDrawerOpened()
        {
            return true;
        }

        /// <summary>
        /// Built from static data without contacting the device, so it works even when stopped; no
        /// supported commands are advertised.
        /// </summary>
        public QueryInfoResult GetQueryInfo()
        {
            log.MethodStarted();

            var result = new QueryInfoResult
            {
                CapQueryElectronicJournalByLastSession = false,
                PaymentTypesInfo = PaymentTypes,
                TaxesInfo = TaxItems,
                SupportedCommands = new List<SupportedCommand>()
            };

            log.MethodFinished();

            return result;
        }

        public DirectIoResult DirectIo(DirectIoTask task, IUser cashier, IViewManager viewManager)
        {
            throw new NotSupportedException();
        }

        public CashRegisterResult DoBillCheque(BillTask billTask, IViewManager viewManager)
        {
            throw new NotSupportedException();
        }

        public void CustomerDisplayIdle(TimeSpan timeToIdle)
        {
            throw new NotSupportedException();
        }

        public void CustomerDisplayText(CustomerDisplayTextTask task)
        {
            throw new NotSupportedException();
        }

        public CashRegisterDriverParameters GetCashRegisterDriverParameters()
        {
            return DefaultCashRegisterDriverParameters;
        }

        public CheckFfd12MarkingResult CheckFfd12Marking(CheckFfd12MarkingTask task, IUser cashier)
        {
            throw new NotSupportedException();
        }

        public void DoFfd10Correction(Ffd10CorrectionTask task, IUser cashier, IViewManager viewManager)
        {
            throw new NotSupportedException();
        }

        public CashRegisterResult DoFfd11Correction(Ffd11CorrectionTask task, IUser cashier, IViewManager viewManager)
        {
            log.MethodStarted();

            CheckDeviceIsStarted();

            var requestModel = CorrectionReceiptRequestModel.CreateFrom(task, settings);

            var response = apiClient.FormCorrectionReceipt(requestModel);

            ApiErrors.ThrowIfUnsuccessfulOrEmptyData(response);

            // As in DoCheque, the status is updated first so the result below carries the latest
            // serial number.
            cashRegisterStatus.UpdateWith(response.Data);

            var cashRegisterResult = BuildSuccessResult().UpdateWith(response.Data);

            log.MethodFinished();

            return cashRegisterResult;
        }

        public FiscalTagsResult GetDocumentFiscalTags(GetFiscalTagsTask task, IUser cashier)
        {
            throw new NotSupportedException();
        }

        #region Helper functions

        /// <summary>
        /// The message defaults to null, so each transition clears any earlier message and
        /// GetDeviceInfo shows the new state's text.
        /// </summary>
        private void SetState(Data.Device.State newState, string message = null)
        {
            state = newState;
            statusMessage = message;
        }

        private void CheckDeviceIsStarted()
        {
            if (apiClient is null)
            {
                throw new DeviceNotStartedException();
            }
        }

        /// <summary>
        /// Requires apiClient to be set; Start calls it right after creating the client.
        /// </summary>
        private void UpdateCashRegisterStatus()
        {
            var requestModel = DeviceStatusRequestModel.Create();

            var statusResult = apiClient.GetDeviceStatus(requestModel);

            ApiErrors.ThrowIfUnsuccessfulOrEmptyData(statusResult);

            // Created lazily on the first success, then reused so every holder of the reference
            // sees the updates.
            cashRegisterStatus ??= new CashRegisterStatus();
            cashRegisterStatus.UpdateWith(statusResult.Data);
        }

        /// <summary>
        /// Only the serial number and a timestamp are filled; callers add response data through
        /// UpdateWith. The local time is formatted with the invariant culture, month before day.
        /// </summary>
        private CashRegisterResult BuildSuccessResult()
        {
            return new CashRegisterResult(
                null,
                null,
                null,
                cashRegisterStatus.SerialNumber,
                null,
                null,
                null,
                DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }

        #endregion

        #endregion
    }
}
