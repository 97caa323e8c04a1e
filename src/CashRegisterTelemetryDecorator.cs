/*
 * Forwards every call to an inner IFfdCashRegister, wrapping start, stop, receipts, X and Z
 * reports, session opening, pay-ins and pay-outs, drawer opening, status and query reads, and FFD
 * 1.1 corrections in a telemetry operation named after the interface member. Each wrapped call
 * opens an operation, runs the inner call, marks success or records the exception as a failure,
 * then rethrows so callers see the original error. Telemetry is initialized from the held settings
 * in Start and again whenever Setup replaces them. Device info, drawer state, text printing,
 * direct I/O, bills, customer display, marking checks, FFD 1.0 corrections and fiscal tag reads
 * pass straight through untracked.
 */
using System;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Devices;
using Resto.Front.Api.TJValrilinPlugin.Services.Telemetry;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.TJValrilinPlugin
{
    internal sealed class CashRegisterTelemetryDecorator : IFfdCashRegister
    {
        /// <summary>
        /// Not readonly because Setup replaces it; Start reads whichever value is current when it
        /// runs.
        /// </summary>
        private ValrilinSettings _settings;
        private readonly IFfdCashRegister _inner;
        private readonly ITelemetryService _telemetry;

        /// <summary>
        /// Only stores dependencies; telemetry is not initialized until Start or Setup is called.
        /// </summary>
        public CashRegisterTelemetryDecorator(IFfdCashRegister inner, ITelemetryService telemetry, ValrilinSettings settings)
        {
            _settings = settings;
            _inner = inner;
            _telemetry = telemetry;
        }

        public Guid DeviceId => _inner.DeviceId;
        public string DeviceName => _inner.DeviceName;

        public DeviceInfo GetDeviceInfo() => _inner.GetDeviceInfo();

        public void Start()
        {
            // Initialization comes before the wrapped call so the Start operation itself is
            // recorded under the configured settings.
            _telemetry.Initialize(_settings);
            ExecuteWithTelemetry(() =>
            {
                _inner.Start();
                // Inside the lambda, so the started event is reported only when the inner Start
                // returns without throwing.
                _telemetry.TrackPluginStarted();
            }, nameof(Start));
        }

        public void Stop() => ExecuteWithTelemetry(_inner.Stop, nameof(Stop));

        public void Setup(DeviceSettings newSettings)
        {
            // The cast throws if the settings are not cash register settings; in that case the
            // held settings stay unchanged and the inner device is not set up.
            _settings = new ValrilinSettings((CashRegisterSettings)newSettings);
            _inner.Setup(newSettings);
            // Runs after the inner Setup, so telemetry is rebuilt only once the device has
            // accepted the new settings; Setup itself is not timed.
            _telemetry.Initialize(_settings);
        }

        public void RemoveDevice() => _inner.RemoveDevice();

        #region ICashRegister Members

        /// <summary>
        /// The explicit name equals the interface member, so each kind of fiscal call is recorded
        /// under its own operation name.
        /// </summary>
        public CashRegisterResult DoCheque(ChequeTask chequeTask, IViewManager viewManager, IOperationDataContext context, IOperationService operationService) =>
            ExecuteWithTelemetry(() => _inner.DoCheque(chequeTask, viewManager, context, operationService), nameof(DoCheque));
        public CashRegisterResult GetCashRegisterData() =>
            ExecuteWithTelemetry(_inner.GetCashRegisterData, nameof(GetCashRegisterData));
        public CashRegisterResult DoZReport(ICafeSession cafeSession, ZReportTask task, IUser cashier, IViewManager viewManager) =>
            ExecuteWithTelemetry(() => _inner.DoZReport(cafeSession, task, cashier, viewManager), nameof(DoZReport));
        public CashRegisterStatus GetCashRegisterStatus(GetCashRegisterStatusTask task) =>
            ExecuteWithTelemetry(() => _inner.GetCashRegisterStatus(task), nameof(GetCashRegisterStatus));
        public CashRegisterResult DoXReport(XReportTask task, IUser cashier, IViewManager viewManager) =>
            ExecuteWithTelemetry(() => _inner.DoXReport(task, cashier, viewManager), nameof(DoXReport));
        public CashRegisterResult PrintText(PrintTextTask task, IUser cashier, IViewManager viewManager) =>
            _inner.PrintText(task, cashier, viewManager);
        public CashRegisterResult DoOpenSession(OpenSessionTask task, IUser cashier, IViewManager viewManager) =>
            ExecuteWithTelemetry(() => _inner.DoOpenSession(task, cashier, viewManager), nameof(DoOpenSession));
        public CashRegisterResult DoPayIn(PayInTask task, IUser cashier, IViewManager viewManager) =>
            ExecuteWithTelemetry(() => _inner.DoPayIn(task, cashier, viewManager), nameof(DoPayIn));
        public CashRegisterResult DoPayOut(PayOutTask task, IUser cashier, IViewManager viewManager) =>
            ExecuteWithTelemetry(() => _inner.DoPayOut(task, cashier, viewManager), nameof(DoPayOut));
        public void OpenDrawer(IUser cashier, IViewManager viewManager) =>
            ExecuteWithTelemetry(() => _inner.OpenDrawer(cashier, viewManager), nameof(OpenDrawer));
        public bool IsDrawerOpened() => _inner.IsDrawerOpened();
        public QueryInfoResult GetQueryInfo() =>
            ExecuteWithTelemetry(_inner.GetQueryInfo, nameof(GetQueryInfo));
        public DirectIoResult DirectIo(DirectIoTask task, IUser cashier, IViewManager viewManager) =>
            _inner.DirectIo(task, cashier, viewManager);

        public CashRegisterResult DoBillCheque(BillTask billTask, IViewManager viewManager) =>
            _inner.DoBillCheque(billTask, viewManager);
        public void CustomerDisplayIdle(TimeSpan timeToIdle) =>
            _inner.CustomerDisplayIdle(timeToIdle);
        public void CustomerDisplayText(CustomerDisplayTextTask task) =>
            _inner.CustomerDisplayText(task);
        public CashRegisterDriverParameters GetCashRegisterDriverParameters() =>
            _inner.GetCashRegisterDriverParameters();

        public CheckFfd12MarkingResult CheckFfd12Marking(CheckFfd12MarkingTask task, IUser cashier) =>
            _inner.CheckFfd12Marking(task, cashier);
        public void DoFfd10Correction(Ffd10CorrectionTask task, IUser cashier, IViewManager viewManager) =>
            _inner.DoFfd10Correction(task, cashier, viewManager);
        public CashRegisterResult DoFfd11Correction(Ffd11CorrectionTask task, IUser cashier, IViewManager viewManager) =>
            ExecuteWithTelemetry(() => _inner.DoFfd11Correction(task, cashier, viewManager), nameof(DoFfd11Correction));
        public FiscalTagsResult GetDocumentFiscalTags(GetFiscalTagsTask task, IUser cashier) =>
            _inner.GetDocumentFiscalTags(task, cashier);

        #endregion

        /// <summary>
        /// The using disposes the operation on both paths, after its status is set. For example, if
        /// DoPayIn throws, SetFailedStatus records the exception, the operation is disposed, and
        /// throw; passes the same exception and stack trace to the caller.
        /// </summary>
        private void ExecuteWithTelemetry(Action action, [System.Runtime.CompilerServices.CallerMemberName] string operationName = "")
        {
            using var operation = _telemetry.StartOperation(operationName);
            try
            {
                action();
                operation.SetSuccessStatus();
            }
            catch (Exception ex)
            {
                operation.SetFailedStatus(ex);
                throw;
            }
        }

        /// <summary>
        /// Success is marked without inspecting the returned value, so a result object that reports
        /// a device-side error is still recorded as a successful operation; only thrown exceptions
        /// count as failures.
        /// </summary>
        private T ExecuteWithTelemetry<T>(Func<T> func, [System.Runtime.CompilerServices.CallerMemberName] string operationName = "")
        {
            using var operation = _telemetry.StartOperation(operationName);
            try
            {
                var result = func();
                operation.SetSuccessStatus();
                return result;
            }
            catch (Exception ex)
            {
                operation.SetFailedStatus(ex);
                throw;
            }
        }
    }
}
