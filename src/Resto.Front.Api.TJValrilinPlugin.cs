/*
 * Acts as a fiscal cash register device for the Front API and forwards each fiscal operation over
 * HTTP to a device API. Start builds an ApiClient from the configured IP and port and loads the
 * device status into a cached CashRegisterStatus. Most operations then follow the same path: check
 * the device is started, build a request model from the task and settings, send it, check the
 * response with ApiErrors, merge the response into the cached status, and return a result built
 * from that status. Telemetry wraps most public methods, marking the operation failed and
 * rethrowing on any exception. Features the device does not offer throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
using Resto.Front.Api.TJValrilinPlugin.Resources;
using Resto.Front.Api.TJValrilinPlugin.Services;
using Resto.Front.Api.TJValrilinPlugin.Services.Telemetry;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.TJValrilinPlugin;

/// <summary>
/// One instance serves one device id and keeps the connection, the settings and the last known
/// register status between calls.
/// </summary>
internal sealed class CashRegister : IFfdCashRegister
{
    private readonly TelemetryService telemetry;
    private readonly ReceiptsProcessingService receiptsService;
    /// <summary>
    /// Starts as Stopped and changes only through SetState.
    /// </summary>
    private Data.Device.State state = Data.Device.State.Stopped;
    /// <summary>
    /// Null means GetDeviceInfo derives the comment from the state.
    /// </summary>
    private string statusMessage;
    /// <summary>
    /// Replaced as a whole by Setup, and read by every request model builder.
    /// </summary>
    private ValrilinSettings settings;
    /// <summary>
    /// Stays null until the first successful status fetch in Start, and is kept afterwards,
    /// including across Stop and later restarts.
    /// </summary>
    private CashRegisterStatus cashRegisterStatus;
    /// <summary>
    /// Non-null only while started: Start assigns it, and Stop or a failed Start sets it back to
    /// null.
    /// </summary>
    private ApiClient apiClient;

    public CashRegister(
        Guid deviceId,
        CashRegisterSettings settings,
        TelemetryService telemetry,
        ReceiptsProcessingService receiptsService)
    {
        // The field already starts as Stopped, so this call only makes sure the status message is
        // null.
        SetState(Data.Device.State.Stopped);
        
        if (settings == null)
            throw new ArgumentNullException(nameof(settings));
        
        DeviceId = deviceId;
        // The raw settings are wrapped, and Start and the request models read typed values such as
        // DeviceIP and DevicePort from this wrapper.
        this.settings = new ValrilinSettings(settings);
        this.telemetry = telemetry;
        this.receiptsService = receiptsService;
    }

    public Guid DeviceId { get; }
    public string DeviceName => ValrilinResources.FiscalRegisterName;

    public DeviceInfo GetDeviceInfo()
    {
        // SetState stores null by default, so the state text is used unless a message was given.
        var statusMsg = statusMessage ?? state switch
        {
            Data.Device.State.Started => ValrilinResources.DeviceStartedState,
            Data.Device.State.Stopped => ValrilinResources.DeviceStoppedState,
            Data.Device.State.Starting => ValrilinResources.DeviceStartingState,
            _ => string.Empty
        };
        
        return new DeviceInfo { State = state, Comment = statusMsg, Settings = settings.CashRegisterSettings };
    }

    public void Start()
    {
        // Telemetry is initialized with the current settings on every Start, before the first
        // operation is opened, so settings changed through Setup reach it.
        telemetry.Initialize(settings);
        using var operation = telemetry.StartOperation(nameof(Start));
        
        try
        {
            PluginContext.Log.MethodStarted(nameof(Start));
            SetState(Data.Device.State.Starting);
            
            try
            {
                var baseUri = $"http://{settings.DeviceIP.Value}:{settings.DevicePort.Value}/api/";
                apiClient = new ApiClient(baseUri);
                // This status request is the only check that the device can be reached, so an
                // unreachable device fails Start here.
                UpdateCashRegisterStatus();
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error($"Failed to start with error {ex.Message}");
                // Stop disposes and clears the new client, so CheckDeviceIsStarted keeps rejecting
                // calls, and only the message of the error is kept in the DeviceException.
                Stop();
                throw new DeviceException(ex.Message);
            }
            
            // Started is set only after the status fetch succeeded, so a non-null apiClient after
            // Start always comes with a non-null cashRegisterStatus.
            SetState(Data.Device.State.Started);
            PluginContext.Log.MethodFinished(nameof(Start));
            operation.SetSuccessStatus();
            telemetry.TrackPluginStarted();
        }
        catch (Exception exc)
        {
            operation.SetFailedStatus(exc);
            throw;
        }
    }

    public void Stop()
    {
        using var operation = telemetry.StartOperation(nameof(Stop));
        
        try
        {
            PluginContext.Log.MethodStarted(nameof(Stop));
            SetState(Data.Device.State.Stopping);

            try
            {
                // Errors while disposing are swallowed, so Stop always goes on to clear the client
                // and reach Stopped.
                apiClient?.Dispose();
            }
            catch
            {
                // ignored
            }

            // Clearing the client is what makes later operations throw DeviceNotStartedException;
            // the cached status is kept.
            apiClient = null;
            SetState(Data.Device.State.Stopped);
            PluginContext.Log.MethodFinished(nameof(Stop));
            operation.SetSuccessStatus();
        }
        catch (Exception exc)
        {
            operation.SetFailedStatus(exc);
            throw;
        }
    }

    public void Setup(DeviceSettings newSettings)
    {
        if (newSettings is null)
            throw new ArgumentNullException(nameof(newSettings));

        PluginContext.Log.MethodStarted(nameof(Setup));

        // Read before Stop, because Stop sets the state to Stopped. A started device with Autorun
        // off is therefore restarted, and a stopped device with Autorun off stays stopped.
        var autoRun = newSettings.Autorun || state == Data.Device.State.Started;
            
        Stop();

        // The cast throws InvalidCastException if the settings are not CashRegisterSettings, and
        // this happens after the device has already been stopped.
        var valrilinSettings = (CashRegisterSettings)newSettings;
        settings = new ValrilinSettings(valrilinSettings);

        // If the restart fails, its exception leaves Setup, the device stays stopped and the
        // finish is not logged.
        if (autoRun)
            Start();
        
        PluginContext.Log.MethodFinished(nameof(Setup));
    }

    public void RemoveDevice()
    {
        Stop();
    }

    /// <summary>
    /// Ids "0" and "1" are the payment type ids reported to the host through GetQueryInfo.
    /// </summary>
    public static List<FiscalRegisterPaymentType> PaymentTypes { get; } = new(2)
    {
        new FiscalRegisterPaymentType {Id = "0", Name = ValrilinResources.CashPaymentType},
        new FiscalRegisterPaymentType {Id = "1", Name = ValrilinResources.CardPaymentType}
    };

    public CashRegisterResult DoCheque(ChequeTask chequeTask, IViewManager viewManager,
        IOperationDataContext context, IOperationService operationService)
    {
        using var operation = telemetry.StartOperation(nameof(DoCheque));
        
        try
        {
            PluginContext.Log.MethodStarted(nameof(DoCheque));
            // The started check also guarantees that cashRegisterStatus is set, which the later
            // UpdateWith and BuildSuccessResult calls need.
            CheckDeviceIsStarted();
            
            // The receipts service sends the cheque through the current client and settings and
            // returns the receipt data used below.
            var receipt = receiptsService.DoCheque(apiClient, settings, context, chequeTask);
            
            // The cached status is updated first, so the serial number in the result comes from
            // the refreshed status.
            cashRegisterStatus.UpdateWith(receipt);
            
            var result = BuildSuccessResult()
                .UpdateWith(receipt);
            
            PluginContext.Log.MethodFinished(nameof(DoCheque));
            operation.SetSuccessStatus();
            return result;
        }
        catch (Exception exc)
        {
            operation.SetFailedStatus(exc);
            throw;
        }
    }

    public CashRegisterResult GetCashRegisterData()
    {
        using var operation = telemetry.StartOperation(nameof(GetCashRegisterData));
            
        try
        {
            PluginContext.Log.MethodStarted(nameof(GetCashRegisterData));

            // Uses only the cached status and makes no started check, but it needs the status of
            // an earlier successful Start.
            if (cashRegisterStatus is null)
                throw new DeviceNotStartedException();

            var result = BuildSuccessResult();
            
            PluginContext.Log.MethodFinished(nameof(GetCashRegisterData));
            operation.SetSuccessStatus();
            return result;
        }
        catch (Exception exc)
        {
            operation.SetFailedStatus(exc);
            throw;
        }
    }

    public CashRegisterResult DoZReport(ICafeSession cafeSession,
        ZReportTask task, IUser cashier, IViewManager viewManager)
    {
        using var operation = telemetry.StartOperation(nameof(DoZReport));
            
        try
        {
            PluginContext.Log.MethodStarted(nameof(DoZReport));
            CheckDeviceIsStarted();
            
            // The cashier and the settings go into the close request together with the task.
            var model = CloseSessionRequestModel.CreateFrom(task, cashier, settings);
            var response = apiClient.CloseSession(model);
            
            // An already closed shift counts as success: the local status is marked closed and an
            // empty success result is returned before the error check.
            if (response.IsSessionAlreadyClosed())
            {
                // Only the local flag is changed; no report data is merged, so the result carries
                // just the serial number and the time.
                cashRegisterStatus.SetSessionIsClosed();
                PluginContext.Log.MethodFinished(nameof(DoZReport));
                operation.SetSuccessStatus();
                return BuildSuccessResult();
            }

            // Checked only after the already-closed case, because that response would otherwise be
            // treated as an error.
            ApiErrors.ThrowIfUnsuccessfulOrEmptyData(response);
            
            // The cached status takes the data of the closed shift before the result is built from
            // it.
            cashRegisterStatus.UpdateWith(response.Data);
            
            var result = BuildSuccessResult()
                .UpdateWith(response.Data);
            
            PluginContext.Log.MethodFinished(nameof(DoZReport));
            operation.SetSuccessStatus();
            return result;
        }
        catch (Exception exc)
        {
            operation.SetFailedStatus(exc);
            throw;
        }
    }

    public CashRegisterStatus GetCashRegisterStatus(GetCashRegisterStatusTask task)
    {
        using var operation = telemetry.StartOperation(nameof(GetCashRegisterStatus));
            
        try
        {
            PluginContext.Log.MethodStarted(nameof(GetCashRegisterStatus));
            CheckDeviceIsStarted();
            
            // Throws the empty-response error if no status has been cached.
            if (cashRegisterStatus is null)
                throw new DeviceException(ValrilinResources.ErrorEmptyResponse);

            // The cached instance is returned itself, so later operations that update it also
            // change what the caller holds.
            var result = cashRegisterStatus;
            
            PluginContext.Log.MethodFinished(nameof(GetCashRegisterStatus));
            operation.SetSuccessStatus();
            return result;
        }
        catch (Exception exc)
        {
            operation.SetFailedStatus(exc);
            throw;
        }
    }

    public CashRegisterResult DoXReport(XReportTask task, IUser cashier, IViewManager viewManager)
    {
        using var operation = telemetry.StartOperation(nameof(DoXReport));
            
        try
        {
            PluginContext.Log.MethodStarted(nameof(DoXReport));
            CheckDeviceIsStarted();
            
            // The X report does not change the cached status; only the result is filled from the
            // response data.
            var requestModel = XReportRequestModel.CreateDefault(settings);
            var response = apiClient.GetXReport(requestModel);
            
            ApiErrors.ThrowIfUnsuccessfulOrEmptyData(response);
            
            var result = BuildSuccessResult().UpdateWith(response.Data);
            
            PluginContext.Log.MethodFinished(nameof(DoXReport));
            operation.SetSuccessStatus();
            return result;
        }
        catch (Exception exc)
        {
            operation.SetFailedStatus(exc);
            throw;
        }
    }

    public CashRegisterResult PrintText(PrintTextTask task, IUser cashier, IViewManager viewManager)
    {
        throw new NotSupportedException();
    }

    public CashRegisterResult DoOpenSession(OpenSessionTask task, IUser cashier, IViewManager viewManager)
    {
        using var operation = telemetry.StartOperation(nameof(DoOpenSession));
            
        try
        {
            PluginContext.Log.MethodStarted(nameof(DoOpenSession));
            CheckDeviceIsStarted();
            
            var requestModel = OpenSessionRequestModel.CreateFrom(task, settings);
            var response = apiClient.OpenSession(requestModel);
            
            // Built before the check, so both the early return and the normal path use the same
            // base result.
            var result = BuildSuccessResult();
            
            // Like the Z report, an already open shift is treated as success and returns early.
            if (response.IsSessionAlreadyOpened())
            {
                // Marks the cached status as opened without a device round trip for the current
                // status.
                cashRegisterStatus.SetSessionIsOpened();
                PluginContext.Log.MethodFinished(nameof(DoOpenSession));
                operation.SetSuccessStatus();
                return result;
            }
            
            // Only reached when the shift was not already open, so an open shift never fails on
            // the data check.
            ApiErrors.ThrowIfUnsuccessfulOrEmptyData(response);
            
            cashRegisterStatus.UpdateWith(response.Data);
            result = result.UpdateWith(response.Data);
            
            PluginContext.Log.MethodFinished(nameof(DoOpenSession));
            operation.SetSuccessStatus();
            return result;
        }
        catch (Exception exc)
        {
            operation.SetFailedStatus(exc);
            throw;
        }
    }

    public CashRegisterResult DoPayIn(PayInTask task, IUser cashier, IViewManager viewManager)
    {
        using var operation = telemetry.StartOperation(nameof(DoPayIn));
            
        try
        {
            PluginContext.Log.MethodStarted(nameof(DoPayIn));
            CheckDeviceIsStarted();
            
            var requestModel = AddCashRequestModel.CreateFrom(task, settings);
            var response = apiClient.AddCash(requestModel);
            
            // Only success is checked here, not data, because the cash pay-in result uses no data
            // from the response.
            ApiErrors.ThrowIfUnsuccessful(response);
            
            var result = BuildSuccessResult();
            
            PluginContext.Log.MethodFinished(nameof(DoPayIn));
            operation.SetSuccessStatus();
            return result;
        }
        catch (Exception exc)
        {
            operation.SetFailedStatus(exc);
            throw;
        }
    }

    public CashRegisterResult DoPayOut(PayOutTask task, IUser cashier, IViewManager viewManager)
    {
        using var operation = telemetry.StartOperation(nameof(DoPayOut));
            
        try
        {
            PluginContext.Log.MethodStarted(nameof(DoPayOut));
            CheckDeviceIsStarted();
            
            var requestModel = RemoveCashRequestModel.CreateFrom(task, settings);
            var response = apiClient.RemoveCash(requestModel);
            
            // As with pay-in, no response data is needed, so only success is checked.
            ApiErrors.ThrowIfUnsuccessful(response);
            
            var result = BuildSuccessResult();
            
            PluginContext.Log.MethodFinished(nameof(DoPayOut));
            operation.SetSuccessStatus();
            return result;
        }
        catch (Exception exc)
        {
            operation.SetFailedStatus(exc);
            throw;
        }
    }

    public void OpenDrawer(IUser cashier, IViewManager viewManager)
    {
        using var operation = telemetry.StartOperation(nameof(OpenDrawer));
            
        try
        {
            PluginContext.Log.MethodStarted(nameof(OpenDrawer));
            CheckDeviceIsStarted();
            
            // The open-drawer request takes nothing from the task, cashier or settings.
            var model = OpenDrawerRequestModel.Create();
            var response = apiClient.OpenDrawer(model);
            
            ApiErrors.ThrowIfUnsuccessful(response);
            
            PluginContext.Log.MethodFinished(nameof(OpenDrawer));
            operation.SetSuccessStatus();
        }
        catch (Exception exc)
        {
            operation.SetFailedStatus(exc);
            throw;
        }
    }

    /// <summary>
    /// Reports the drawer as open every time, without asking the device.
    /// </summary>
    public bool IsDrawerOpened() => true;

    public QueryInfoResult GetQueryInfo()
    {
        using var operation = telemetry.StartOperation(nameof(GetQueryInfo));
            
        try
        {
            PluginContext.Log.MethodStarted(nameof(GetQueryInfo));
            
            // No commands are advertised, and TaxesInfo is the shared TaxItems list, which starts
            // empty.
            var result = new QueryInfoResult
            {
                CapQueryElectronicJournalByLastSession = false,
                PaymentTypesInfo = PaymentTypes,
                TaxesInfo = TaxItems,
                SupportedCommands = new List<SupportedCommand>()
            };
            
            PluginContext.Log.MethodFinished(nameof(GetQueryInfo));
            operation.SetSuccessStatus();
            return result;
        }
        catch (Exception exc)
        {
            operation.SetFailedStatus(exc);
            throw;
        }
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

    /// <summary>
    /// All print features are off and each font is 42 characters wide, so the host formats cheque
    /// text for a fixed 42-column layout.
    /// </summary>
    private static readonly CashRegisterDriverParameters DefaultCashRegisterDriverParameters = new()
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
        PrintDetailedChequeWithPrepay = true
    };

    public CashRegisterDriverParameters GetCashRegisterDriverParameters()
    {
        // Every caller gets the same static instance, so any change made to it through this method
        // affects all later callers.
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
        using var operation = telemetry.StartOperation(nameof(DoFfd11Correction));
            
        try
        {
            PluginContext.Log.MethodStarted(nameof(DoFfd11Correction));
            CheckDeviceIsStarted();
            
            // Correction receipts follow the same path as Z reports: request, data check, status
            // update, then a result built from the response.
            var model = CorrectionReceiptRequestModel.CreateFrom(task, settings);
            var response = apiClient.FormCorrectionReceipt(model);
            
            ApiErrors.ThrowIfUnsuccessfulOrEmptyData(response);
            
            cashRegisterStatus.UpdateWith(response.Data);
            
            var result = BuildSuccessResult()
                .UpdateWith(response.Data);
            
            PluginContext.Log.MethodFinished(nameof(DoFfd11Correction));
            operation.SetSuccessStatus();
            return result;
        }
        catch (Exception exc)
        {
            operation.SetFailedStatus(exc);
            throw;
        }
    }

    public FiscalTagsResult GetDocumentFiscalTags(GetFiscalTagsTask task, IUser cashier)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Leaving message as null lets GetDeviceInfo show the standard text for the new state.
    /// </summary>
    private void SetState(Data.Device.State newState, string message = null)
    {
        state = newState;
        statusMessage = message;
    }

    private void CheckDeviceIsStarted()
    {
        // The client reference is the only started flag; the state field is not checked.
        if (apiClient == null)
            throw new DeviceNotStartedException();
    }

    private void UpdateCashRegisterStatus()
    {
        var requestModel = DeviceStatusRequestModel.Create();
        
        // Called only from Start, right after the client is created.
        var response = apiClient.GetDeviceStatus(requestModel);

        ApiErrors.ThrowIfUnsuccessfulOrEmptyData(response);

        // Created only once; later calls merge new data into the same instance that
        // GetCashRegisterStatus may already have handed out.
        cashRegisterStatus ??= new CashRegisterStatus();
        cashRegisterStatus.UpdateWith(response.Data);
    }

    /// <summary>
    /// Shared empty list reported as the tax info; nothing in this class adds items to it.
    /// </summary>
    public static List<FiscalRegisterTaxItem> TaxItems { get; } = new();

    private CashRegisterResult BuildSuccessResult()
    {
        // Needs cashRegisterStatus to be set, or reading SerialNumber throws. Only the serial
        // number and the current local time are filled; the time is formatted with the invariant
        // culture so the text does not depend on the machine's regional settings, and UpdateWith
        // fills the other fields later.
        return new CashRegisterResult(
            (decimal?)null,
            (decimal?)null,
            (int?)null,
            cashRegisterStatus.SerialNumber,
            (string)null,
            (int?)null,
            (int?)null,
            DateTime.Now.ToString(CultureInfo.InvariantCulture),
            (string)null,
            (string)null,
            (bool?)null);
    }
}
