/*
 * Checks how a cheque operation is retried from the state its custom data holds. If the stored
 * status is Sended or Failed, the operation is looked up on the device by its external id and
 * formed again only when nothing is found. A lookup refused with a critical code ends the retry
 * with a device exception. Each test calls Run, seeds the stored state with Stored and counts the
 * device's receipts with Receipts.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using FrontHost;
using Newtonsoft.Json;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Enums;
using Resto.Front.Api.TJValrilinPlugin.Models;
using Resto.Front.Api.TJValrilinPlugin.Resources;
using Resto.Front.Api.TJValrilinPlugin.Services;
using Xunit;
using static Resto.Front.Api.TJValrilinPlugin.Tests.Harness;

namespace Resto.Front.Api.TJValrilinPlugin.Tests
{
    /// <summary>The retry flow of a cheque operation, by the state its custom data holds.</summary>
    public class ReceiptsServiceTests
    {
        /// <summary>
        /// Builds a cheque for 100 with one sale of two items at 50. When no client is passed, it
        /// creates an ApiClient on the harness URL. The context passed in carries the stored
        /// operation state from one run to the next.
        /// </summary>
        private static OperationData Run(Harness harness, MemoryContext context, IApiClient client = null)
        {
            var settings = new ValrilinSettings(harness.Host.Settings(harness.Settings()));
            var cheque = harness.Cheque(100m, 100m, 0m, Sale("Чай", 50m, 2, 100m));
            client ??= new ApiClient(harness.Url + "/api/", new HostLog(TextWriter.Null), new HttpClient());
            return new ReceiptsProcessingService().DoCheque(client, settings, context, cheque, new HostLog(harness.PluginLog), harness.Host.Operations);
        }

        /// <summary>
        /// Serializes an OperationData with only the external id and status set, as an earlier
        /// attempt would have left it.
        /// </summary>
        private static MemoryContext Stored(string externalId, OperationStatus status) =>
            new MemoryContext { Data = JsonConvert.SerializeObject(new OperationData { ExternalId = externalId, Status = status }) };

        /// <summary>
        /// Counts device log lines that start with formReceipt, which is how many receipts the
        /// device was asked to form.
        /// </summary>
        private static int Receipts(Harness harness) =>
            harness.DeviceLog.ToString().Split('\n').Count(line => line.StartsWith("formReceipt"));

        [Theory]
        [InlineData("Sended", true)]
        [InlineData("Sended", false)]
        [InlineData("Failed", true)]
        public void SendedOrFailedOperation_IsLookedUpFirst_AndFormedOnlyWhenNotFound(string status, bool onDevice)
        {
            using var harness = new Harness();
            harness.OpenShift();
            var formed = Run(harness, new MemoryContext());
            // The stored id either names the receipt just formed or is a fresh Guid that the
            // device does not know.
            var externalId = onDevice ? formed.ExternalId : Guid.NewGuid().ToString();
            var context = Stored(externalId, Enum.Parse<OperationStatus>(status));

            var data = Run(harness, context);

            // When the lookup finds the receipt, there is still one receipt with the same document
            // number; otherwise a second receipt is formed, numbered one higher.
            Assert.Equal(onDevice ? 1 : 2, Receipts(harness));
            Assert.Equal(onDevice ? formed.DocumentNumber : formed.DocumentNumber + 1, data.DocumentNumber);
            var saved = JsonConvert.DeserializeObject<OperationData>(context.Data);
            // Either way, the context ends as Success under the stored external id.
            Assert.Equal((externalId, OperationStatus.Success), (saved.ExternalId, saved.Status));
        }

        [Fact]
        public void LookUpRefusedWithACriticalCode_FailsTheRetry()
        {
            using var harness = new Harness(start: false);
            // The stub answers with HTTP 200, so the failure comes from the rc in the body and not
            // from the status code.
            var client = ApiTests.Client(HttpStatusCode.OK, "{\"rc\":\"OUT_OF_PAPER\",\"message\":\"No paper. \"}");

            var ex = Assert.Throws<DeviceException>(() => Run(harness, Stored("op-1", OperationStatus.Sended), client));

            // The expected message joins the resource text with the device message, minus its
            // trailing period and space.
            Assert.Equal(ValrilinResources.ErrorOutOfPaperFormat + ": No paper", ex.Message);
        }
    }
}
