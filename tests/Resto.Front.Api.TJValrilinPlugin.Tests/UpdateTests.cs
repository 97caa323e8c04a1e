using System;
using System.Globalization;
using System.Linq;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Extensions;
using Resto.Front.Api.TJValrilinPlugin.Models;
using Resto.Front.Api.TJValrilinPlugin.Resources;
using Resto.Front.Api.TJValrilinPlugin.Services.Telemetry;
using Xunit;

namespace Resto.Front.Api.TJValrilinPlugin.Tests
{
    public class UpdateTests
    {
        [Fact]
        public void CloseShiftMarksTheSessionClosedWithTheReportsShiftAndInn()
        {
            var status = new CashRegisterStatus { SessionStatus = 1, SessionNumber = 3 };

            status.UpdateWith(new CloseSessionResponseModel { FdNumber = 40, Report = new CloseSessionReportModel { ShiftNumber = 8, Inn = "7701234567" } });

            Assert.Equal((0, 8, "7701234567"), (status.SessionStatus, status.SessionNumber, status.OfdTaxpayerIdNumber));
        }

        [Fact]
        public void OpenShiftMarksTheSessionOpenAndKeepsTheShiftNumber()
        {
            var status = new CashRegisterStatus { SessionStatus = 0, SessionNumber = 8 };

            status.UpdateWith(new OpenSessionResponseModel { FdNumber = 41 });

            Assert.Equal((1, 8), (status.SessionStatus, status.SessionNumber));
        }

        [Fact]
        public void CorrectionLeavesTheSessionStatus()
        {
            var status = new CashRegisterStatus { SessionStatus = 0 };

            status.UpdateWith(new CorrectionReceiptResponseModel { FdNumber = 42, ShiftNumber = 8 });

            Assert.Equal(0, status.SessionStatus);
        }

        [Fact]
        public void OperationDataMarksTheSessionOpen()
        {
            var status = new CashRegisterStatus { SessionStatus = 0 };

            status.UpdateWith(new OperationData { Session = 9, DocumentNumber = 43 });

            Assert.Equal((1, 9, 43), (status.SessionStatus, status.SessionNumber, status.OfdDocumentNumber));
        }

        [Fact]
        public void XReportSumsCountersAndGivesTheClockInUtc()
        {
            var previous = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                LocalZone.Run("Asia/Yekaterinburg", () =>
                {
                    var time = new DateTime(2024, 3, 5, 14, 7, 0, DateTimeKind.Utc);
                    var response = new XReportResponseModel
                    {
                        ShiftNumber = 12,
                        CurrentTime = new DateTimeOffset(time).ToUnixTimeSeconds(),
                        ReceiptsInfo = new[] { 12345L, 500L }
                            .Select(amount => new XReportReceiptsInfoModel { ReceiptTotalCounter = new XReportReceiptTotalCounterModel { Amount = amount } })
                            .ToArray()
                    };

                    var result = new CashRegisterResult(1m, null, null, null, null, null, 5, null).UpdateWith(response);

                    Assert.Equal((128.45m, 12, time.ToString(CultureInfo.InvariantCulture)), (result.TotalIncomeSum, result.Session, result.RtcDateTime));
                });
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        [Fact]
        public void DeviceStatusCopiesRegistrationAndPaperState()
        {
            var status = new CashRegisterStatus();

            status.UpdateWith(new DeviceStatusResponseModel
            {
                IsPaperPresent = false,
                RegistrationInformation = new RegistrationInformationModel
                {
                    Inn = "7701234567", RegNumber = "0000000001012345", OrgName = "ООО Ромашка", PhysicalAddress = "Москва, Тверская 1"
                }
            });

            Assert.Equal(("7701234567", "0000000001012345", "ООО Ромашка", "Москва, Тверская 1", true),
                (status.OfdTaxpayerIdNumber, status.RegistrationNumber, status.OfdOrgName, status.OfdSalesAddress, status.NearPaperEnd));
        }

        [Fact]
        public void NumberBeyondInt32IsADeviceError()
        {
            var ex = Record.Exception(() => new OperationData().UpdateWith(new ReceiptResponseModel { FdNumber = 3_000_000_000L }));

            Assert.IsType<DeviceException>(ex);
            Assert.Equal(string.Format(ValrilinResources.IntOverflow, "FdNumber", 3_000_000_000L, int.MinValue, int.MaxValue), ex.Message);
        }

        static ValrilinSettings TelemetrySettings(string url, decimal? interval)
        {
            var settings = ValrilinSettings.CreateDefault();
            settings.CustomSettings.OfType<DeviceStringSetting>().Single(s => s.Name == "TelemetryCollectorUrl").Value = url;
            settings.CustomSettings.OfType<DeviceNumberSetting>().Single(s => s.Name == "TelemetryExportInterval").Value = interval;
            return new ValrilinSettings(settings);
        }

        [Theory]
        [InlineData("http://collector:4318/", "http://collector:4318/v1/metrics", "http://collector:4318/v1/traces")]
        [InlineData("", "", "")]
        public void TelemetryEndpointsFollowTheCollectorUrl(string url, string metrics, string traces)
        {
            var configuration = TelemetryConfiguration.CreateFrom(TelemetrySettings(url, null));

            Assert.Equal((metrics, traces), (configuration.MetricsEndpoint, configuration.TracesEndpoint));
        }

        [Theory]
        [InlineData(null, 1)]
        [InlineData(10, 10)]
        public void TelemetryExportIntervalIsAtLeastOneMinute(int? minutes, int expected)
        {
            var configuration = TelemetryConfiguration.CreateFrom(TelemetrySettings("", minutes));

            Assert.Equal(TimeSpan.FromMinutes(expected), configuration.ExportInterval);
        }
    }
}
