using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using FrontHost;
using Newtonsoft.Json;
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Enums;
using Resto.Front.Api.TJValrilinPlugin.Models;
using Resto.Front.Api.TJValrilinPlugin.Services;
using Xunit;
using static Resto.Front.Api.TJValrilinPlugin.Tests.Harness;

namespace Resto.Front.Api.TJValrilinPlugin.Tests
{
    /// <summary>The retry flow of a cheque operation, by the state its custom data holds.</summary>
    public class ReceiptsServiceTests
    {
        private static OperationData Run(Harness harness, MemoryContext context, IApiClient client = null)
        {
            var settings = new ValrilinSettings(harness.Host.Settings(harness.Settings()));
            var cheque = harness.Cheque(100m, 100m, 0m, Sale("Чай", 50m, 2, 100m));
            client ??= new ApiClient(harness.Url + "/api/", new HostLog(TextWriter.Null), new HttpClient());
            return new ReceiptsProcessingService().DoCheque(client, settings, context, cheque, new HostLog(harness.PluginLog), harness.Host.Operations);
        }

        private static int Receipts(Harness harness) =>
            harness.DeviceLog.ToString().Split('\n').Count(line => line.StartsWith("formReceipt"));

        [Fact]
        public void SuccessfulOperation_ReturnsItsNumbersWithoutTheDevice()
        {
            using var harness = new Harness();
            var stored = new OperationData { ExternalId = "x", Status = OperationStatus.Success, Session = 3, DocumentNumber = 9, SaleNumber = 4 };
            var context = new MemoryContext { Data = JsonConvert.SerializeObject(stored) };

            var data = Run(harness, context, client: null);

            Assert.Equal((3, 9, 4), (data.Session, data.DocumentNumber, data.SaleNumber));
        }

        [Theory]
        [InlineData("Sended", true)]
        [InlineData("Sended", false)]
        [InlineData("Failed", true)]
        [InlineData("Failed", false)]
        public void SendedOrFailedOperation_IsLookedUpFirst_AndFormedOnlyWhenNotFound(string status, bool onDevice)
        {
            using var harness = new Harness();
            harness.OpenShift();
            var formed = Run(harness, new MemoryContext());
            var externalId = onDevice ? formed.ExternalId : Guid.NewGuid().ToString();
            var context = new MemoryContext { Data = JsonConvert.SerializeObject(new OperationData { ExternalId = externalId, Status = Enum.Parse<OperationStatus>(status) }) };

            var data = Run(harness, context);

            Assert.Equal(onDevice ? 1 : 2, Receipts(harness));
            Assert.Equal(onDevice ? formed.DocumentNumber : formed.DocumentNumber + 1, data.DocumentNumber);
            var saved = JsonConvert.DeserializeObject<OperationData>(context.Data);
            Assert.Equal((externalId, OperationStatus.Success), (saved.ExternalId, saved.Status));
        }

        [Fact]
        public void RefusedCheque_IsSavedAsFailed()
        {
            using var harness = new Harness();
            var context = new MemoryContext();

            Assert.Throws<Exceptions.DeviceException>(() => Run(harness, context));

            Assert.Equal(OperationStatus.Failed, JsonConvert.DeserializeObject<OperationData>(context.Data).Status);
            Assert.Contains("failed", harness.PluginLog.ToString());
        }
    }
}
