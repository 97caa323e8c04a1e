/*
 * Runs each job of the fiscal register end to end. A Harness starts the device server on a free
 * loopback port and builds the host, and the registered factory creates the device with DevicePort
 * pointed at that server; most tests start the device first. The assertions read the job results,
 * the device state and two logs: DeviceLog, the device server's output, and PluginLog, the host's.
 * Each test has its own Harness and server, so document numbers start again at 1.
 */
using System;
using System.IO;
using System.Linq;
using FrontHost;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Resources;
using Xunit;
using static Resto.Front.Api.TJValrilinPlugin.Tests.Harness;

namespace Resto.Front.Api.TJValrilinPlugin.Tests
{
    /// <summary>One test a job, run from the start as the front-end runs it.</summary>
    public class JobTests
    {
        [Fact]
        public void PluginStart_RegistersFactoryWithDefaultSettings_AndDisposeReleasesIt()
        {
            // Built without a Harness, since only the factory registration and its defaults are
            // checked.
            var host = new Host(TextWriter.Null);
            var factory = host.Factory;
            var settings = factory.DefaultDeviceSettings.CustomSettings;

            Assert.Equal(ValrilinResources.FiscalRegisterName, factory.DeviceName);
            var ip = Assert.IsType<DeviceStringSetting>(settings.Single(s => s.Name == "DeviceIP"));
            Assert.Equal(("127.0.0.1", ValrilinResources.DeviceIP), (ip.Value, ip.Label));
            Assert.Equal("5555", ((DeviceStringSetting)settings.Single(s => s.Name == "DevicePort")).Value);
            // Exactly one TaxType value is marked default, and it must be GENERAL.
            Assert.Equal("GENERAL", ((DeviceEnumSetting)settings.Single(s => s.Name == "TaxType")).Values.Single(v => v.IsDefault).Name);

            // Disposing the host is expected to unregister the factory.
            host.Dispose();
            Assert.Empty(host.Operations.Factories);
        }

        [Fact]
        public void Start_AsksTheDeviceItsStatus()
        {
            using var harness = new Harness();

            var status = harness.Device.GetCashRegisterStatus(new GetCashRegisterStatusTask());
            Assert.Equal(State.Started, harness.Device.GetDeviceInfo().State);
            Assert.Equal(("VLR-0001", "7700000000", "0000000001012345"), (status.SerialNumber, status.OfdTaxpayerIdNumber, status.RegistrationNumber));
        }

        [Fact]
        public void Start_OnUnreachableDevice_ThrowsTheReasonAndStaysStopped()
        {
            // The extra DevicePort names a free port that nothing listens on, so Start cannot
            // reach the device.
            using var harness = new Harness(start: false, $"DevicePort={FreePort()}");

            var error = Assert.Throws<DeviceException>(() => harness.Device.Start());

            // Only the text before the first placeholder is compared, because the rest is filled
            // in at run time.
            Assert.StartsWith(ValrilinResources.ErrorSendRequestFormat.Split('{')[0], error.Message);
            Assert.Equal(State.Stopped, harness.Device.GetDeviceInfo().State);
            // A failed Start leaves jobs refused, as if the device had never started.
            Assert.Throws<DeviceNotStartedException>(() => harness.Device.DoXReport(new XReportTask(), Cashier, null));
        }

        [Fact]
        public void Setup_RestartsRunningDeviceWithTheNewSettings()
        {
            using var harness = new Harness();

            harness.Device.Setup(harness.Host.Settings(harness.Settings("TaxType=SIMPLIFIED1")));
            Assert.Equal(State.Started, harness.Device.GetDeviceInfo().State);
            Assert.Equal("SIMPLIFIED1", Host.Describe(harness.Device.GetDeviceInfo().Settings)["TaxType"]);

            // The restart goes to the new address, so an unreachable one fails the setup.
            Assert.Throws<DeviceException>(() => harness.Device.Setup(harness.Host.Settings(new[] { $"DevicePort={FreePort()}" })));
            // The failed restart leaves the device stopped rather than running on the old
            // settings.
            Assert.Equal(State.Stopped, harness.Device.GetDeviceInfo().State);
        }

        [Fact]
        public void StopAndRemove_LeaveTheDeviceStopped()
        {
            using var harness = new Harness();

            harness.Device.Stop();
            Assert.Equal(State.Stopped, harness.Device.GetDeviceInfo().State);
            Assert.Throws<DeviceNotStartedException>(() => harness.Device.DoXReport(new XReportTask(), Cashier, null));

            // The device is started again first, so it is RemoveDevice, not the earlier Stop, that
            // must stop it.
            harness.Device.Start();
            harness.Device.RemoveDevice();
            Assert.Equal(State.Stopped, harness.Device.GetDeviceInfo().State);
        }

        [Fact]
        public void OpenSession_OpensTheShift_AndAnOpenShiftCountsAsSuccess()
        {
            using var harness = new Harness();

            // The second open finds the shift already open; it gives no document number but no
            // error either.
            var first = harness.Device.DoOpenSession(new OpenSessionTask { CashierName = "Иванова" }, Cashier, null);
            var second = harness.Device.DoOpenSession(new OpenSessionTask { CashierName = "Иванова" }, Cashier, null);

            Assert.Equal("1", first.DocumentNumber);
            Assert.Null(second.DocumentNumber);
            Assert.Equal(1, harness.Device.GetCashRegisterStatus(new GetCashRegisterStatusTask()).SessionStatus);
            Assert.Contains("openShift cashier=Иванова", harness.DeviceLog.ToString());
        }

        [Fact]
        public void Cheque_IsFormedOnce_WithItsSumsVatAndMessage()
        {
            using var harness = new Harness();
            harness.OpenShift();
            // At list price the lines come to 150×2 + 50 = 350, but they sum to 270 + 45 = 315, a
            // discount of 35.00. Paid are 200 cash + 150 card = 350, so 35 is change and 165 of
            // the cash stays.
            var cheque = harness.Cheque(315m, 200m, 150m, Sale("Борщ", 150m, 2, 270m), Sale("Чай", 50m, 1, 45m));
            var context = new MemoryContext();

            // Both calls share one MemoryContext; the second must return the first result, with
            // the same sign, without forming a receipt again.
            var result = harness.Device.DoCheque(cheque, null, context, harness.Host.Operations);
            var again = harness.Device.DoCheque(cheque, null, context, harness.Host.Operations);

            // The cheque is document 2 because opening the shift was document 1.
            Assert.Equal((1, "2", 1), (result.Session, result.DocumentNumber, result.SaleNumber));
            Assert.Equal(result.DocumentSign, again.DocumentSign);
            var log = harness.DeviceLog.ToString();
            Assert.Single(log.Split('\n'), line => line.StartsWith("formReceipt"));
            // Sums go to the device in hundredths: 315 as 31500, cash 165 as 16500, card 150 as
            // 15000, change 35 as 3500.
            Assert.Contains("operationType=INCOME receiptSum=31500 receiptCash=16500 receiptNonCash=15000 cashChangeAmount=3500", log);
            // 5250 is one sixth of 31500.
            Assert.Contains("vats=[STANDARD:5250]", log);
            Assert.Contains(string.Format(ValrilinResources.DiscountMessageFormat, "35.00"), log);
        }

        [Fact]
        public void Cheque_RefusedWithShiftClosed_GoesThroughOnceTheShiftIsOpen()
        {
            using var harness = new Harness();
            var refund = harness.Cheque(45m, 45m, 0m, Sale("Чай", 50m, 1, 45m));
            refund.IsRefund = true;
            var context = new MemoryContext();

            var error = Assert.Throws<DeviceException>(() => harness.Device.DoCheque(refund, null, context, harness.Host.Operations));
            harness.OpenShift();
            // The pay-in puts 100 in cash before the refund, which returns 45 in cash.
            harness.Device.DoPayIn(new PayInTask { Sum = 100m }, Cashier, null);
            // The same context as the refused try is reused, and the refund must still be formed.
            var result = harness.Device.DoCheque(refund, null, context, harness.Host.Operations);

            Assert.Equal(ValrilinResources.ErrorShiftMustBeOpenedFormat, error.Message);
            Assert.Equal(1, result.SaleNumber);
            // A refund is sent as REVERT_INCOME, and its 45 as 4500.
            Assert.Contains("operationType=REVERT_INCOME receiptSum=4500 receiptCash=4500", harness.DeviceLog.ToString());
        }

        [Fact]
        public void XReport_ReportsIncomeShiftAndDeviceTime()
        {
            using var harness = new Harness();
            harness.OpenShift();
            harness.Device.DoCheque(harness.Cheque(100m, 100m, 0m, Sale("Чай", 50m, 2, 100m)), null, new MemoryContext(), harness.Host.Operations);

            var result = harness.Device.DoXReport(new XReportTask(), Cashier, null);

            Assert.Equal((100m, 1), (result.TotalIncomeSum, result.Session));
            // The device clock, parsed with the invariant culture, must read within a minute of
            // UtcNow.
            Assert.True((DateTime.UtcNow - DateTime.Parse(result.RtcDateTime, System.Globalization.CultureInfo.InvariantCulture)).Duration() < TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void ZReport_ClosesTheShift_AndAClosedShiftCountsAsSuccess()
        {
            using var harness = new Harness();
            harness.OpenShift();

            // The Z-report is document 2, after the shift's opening. The second finds the shift
            // closed and, like a second open, gives no number and no error.
            var first = harness.Device.DoZReport(null, new ZReportTask(), Cashier, null);
            var second = harness.Device.DoZReport(null, new ZReportTask(), Cashier, null);

            Assert.Equal("2", first.DocumentNumber);
            Assert.Null(second.DocumentNumber);
            Assert.Equal(0, harness.Device.GetCashRegisterStatus(new GetCashRegisterStatusTask()).SessionStatus);
        }

        [Fact]
        public void PayInAndPayOut_MoveCash_AndTooLargeAPayOutIsRefused()
        {
            using var harness = new Harness();
            harness.OpenShift();

            harness.Device.DoPayIn(new PayInTask { Sum = 1000m }, Cashier, null);
            harness.Device.DoPayOut(new PayOutTask { Sum = 300m }, Cashier, null);
            // 1000 paid in less 300 paid out leaves 700, so a payout of 800 is refused.
            var error = Assert.Throws<DeviceException>(() => harness.Device.DoPayOut(new PayOutTask { Sum = 800m }, Cashier, null));

            var log = harness.DeviceLog.ToString();
            Assert.Contains("addCash addAmount=100000", log);
            Assert.Contains("removeCash removeAmount=30000", log);
            Assert.Equal(ValrilinResources.ErrorBalanceIsNegativeFormat, error.Message);
        }

        [Fact]
        public void OpenDrawer_IsSentToTheDevice()
        {
            using var harness = new Harness();

            harness.Device.OpenDrawer(Cashier, null);

            Assert.Contains("drawer opened", harness.DeviceLog.ToString());
            Assert.True(harness.Device.IsDrawerOpened());
        }

        [Fact]
        public void Correction_IsFormedWithItsTypeTaxSystemAndReason()
        {
            // The tax type comes from the settings, so the request can be checked to carry it.
            using var harness = new Harness(true, "TaxType=SIMPLIFIED2");
            harness.OpenShift();
            // DocumentNumber and DocumentDate name the document being corrected; the number must
            // reach the request as orderNumber.
            var task = new Ffd11CorrectionTask
            {
                Id = Guid.NewGuid(),
                CorrectionReason = CorrectionReason.ByPrescription,
                DocumentDate = "2026-12-17 18:30:00",
                DocumentNumber = "42",
                Sales = { Sale("Борщ", 150m, 1, 150m) },
                CashPayment = 150m,
                ResultSum = 150m
            };

            var result = harness.Device.DoFfd11Correction(task, Cashier, null);

            Assert.Equal(("2", 1), (result.DocumentNumber, result.BillNumber));
            // ByPrescription is sent as INSTRUCTION.
            Assert.Contains("correctionType=INSTRUCTION", harness.DeviceLog.ToString());
            Assert.Contains("\"orderNumber\":\"42\"", harness.DeviceLog.ToString());
            // The tax type is looked for in the plug-in's log, not the device's.
            Assert.Contains("\"taxType\":\"SIMPLIFIED2\"", harness.PluginLog.ToString());
        }

        [Fact]
        public void Data_CarriesTheSerialNumber()
        {
            using var harness = new Harness();

            Assert.Equal("VLR-0001", harness.Device.GetCashRegisterData().SerialNumber);

            // Before any successful start there is no status to read the serial number from.
            using var stopped = new Harness(start: false);
            Assert.Throws<DeviceNotStartedException>(() => stopped.Device.GetCashRegisterData());
        }

        [Fact]
        public void QueryInfoAndDriverParameters_DescribeTheRegister()
        {
            using var harness = new Harness();

            var info = harness.Device.GetQueryInfo();
            var parameters = harness.Device.GetCashRegisterDriverParameters();

            // Cash and then card are the only payment types, in that order, and no taxes are
            // described.
            Assert.Equal(new[] { ValrilinResources.CashPaymentType, ValrilinResources.CardPaymentType }, info.PaymentTypesInfo.Select(p => p.Name));
            Assert.Empty(info.TaxesInfo);
            Assert.Equal((42, false), (parameters.Font0Width, parameters.CanPrintText));
        }

        [Fact]
        public void Telemetry_ReachesTheCollector()
        {
            // A second DeviceServer on a free port receives the exports as the collector. It
            // starts only after the device was started with its address.
            var port = FreePort();
            // Not in a using block: the harness is disposed below, inside the collector's block,
            // so whatever shutdown sends arrives while the collector still listens.
            var harness = new Harness(true, $"TelemetryCollectorUrl=http://127.0.0.1:{port}/", "TelemetryCollectMetrics=true", "TelemetryCollectTraces=true");
            using (var collector = new ValrilinDevice.DeviceServer(port) { Log = TextWriter.Null })
            {
                collector.Start();
                harness.OpenShift();
                // No cash was paid in, so this payout of 5 fails and yields the failure names.
                Assert.Throws<DeviceException>(() => harness.Device.DoPayOut(new PayOutTask { Sum = 5m }, Cashier, null));
                harness.Dispose();

                // The collector's names are printable runs cut from the exports, such as metric
                // and span names and attribute keys and values; only a subset is required.
                Assert.Subset(collector.TelemetryNames.ToHashSet(), new[]
                {
                    "valrilin.plugin.started", "valrilin.plugin.doopensession.success", "valrilin.plugin.dopayout.failed",
                    "valrilin.plugin.operations.success", "valrilin.plugin.operations.failed", "operation.start", "DoOpenSession"
                }.ToHashSet());
            }
        }

        [Fact]
        public void Telemetry_WithUnreachableCollector_LeavesJobsWorking()
        {
            // Nothing listens on this free port, so every export fails.
            using var harness = new Harness(true, $"TelemetryCollectorUrl=http://127.0.0.1:{FreePort()}", "TelemetryCollectMetrics=true", "TelemetryCollectTraces=true");

            harness.OpenShift();

            Assert.Equal(1, harness.Device.GetCashRegisterStatus(new GetCashRegisterStatusTask()).SessionStatus);
        }
    }
}
