using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FrontHost;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Api;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Resources;
using Xunit;

namespace Resto.Front.Api.TJValrilinPlugin.Tests
{
    public class ApiTests
    {
        static ApiResponse<object> Response(string code, string message = null, object data = null) =>
            new ApiResponse<object> { Code = code, Message = message, Data = data };

        static string Text(string resource) => ValrilinResources.ResourceManager.GetString(resource);

        [Fact]
        public void ListedCodeThrowsItsTextWithTheTrimmedDeviceMessage()
        {
            var listed = new[] { ApiErrors.OutOfPaper };

            var ex = Assert.Throws<DeviceException>(() => Response("out_of_paper", "No paper. ").ThrowIfAnyOfSpecifiedErrors(listed));
            Assert.Equal(ValrilinResources.ErrorOutOfPaperFormat + ": No paper", ex.Message);

            var unlisted = Response(ApiErrors.ShiftMustBeOpened, "Open the shift");
            Assert.Same(unlisted, unlisted.ThrowIfAnyOfSpecifiedErrors(listed));
        }

        [Theory]
        [InlineData(ApiErrors.ShiftMustBeOpened, true, nameof(ValrilinResources.ErrorShiftMustBeOpenedFormat))]
        [InlineData("WEIRD_CODE", true, null)]
        [InlineData("WEIRD_CODE", false, nameof(ValrilinResources.ErrorEmptyResponse))]
        public void AnyKnownErrorOrEmptyDataThrows(string code, bool hasData, string error)
        {
            var response = Response(code, data: hasData ? new object() : null);

            if (error == null)
                Assert.Same(response, response.ThrowIfAnyKnownErrorOrEmptyData());
            else
                Assert.Equal(Text(error), Assert.Throws<DeviceException>(() => response.ThrowIfAnyKnownErrorOrEmptyData()).Message);
        }

        [Fact]
        public void UnsuccessfulKnownCodeThrowsItsTextWithoutTheDeviceMessage()
        {
            var ex = Assert.Throws<DeviceException>(() => Response(ApiErrors.OutOfPaper, "No paper").ThrowIfUnsuccessful());
            Assert.Equal(ValrilinResources.ErrorOutOfPaperFormat, ex.Message);

            var success = Response("SUCCESS");
            Assert.Same(success, success.ThrowIfUnsuccessful());
        }

        [Fact]
        public void UnsuccessfulUnknownCodeIsADeviceErrorNamingTheCode()
        {
            var ex = Record.Exception(() => Response("WEIRD_CODE").ThrowIfUnsuccessful());

            Assert.IsType<DeviceException>(ex);
            Assert.Contains("WEIRD_CODE", ex.Message);
        }

        [Theory]
        [InlineData(HttpStatusCode.ServiceUnavailable, "", nameof(ValrilinResources.ErrorServiceUnavailable))]
        [InlineData(HttpStatusCode.OK, "", nameof(ValrilinResources.ErrorEmptyResponse))]
        [InlineData(HttpStatusCode.OK, "<html>not json</html>", nameof(ValrilinResources.ErrorServerDataFormat))]
        [InlineData(HttpStatusCode.OK, "null", nameof(ValrilinResources.ErrorServerDataFormat))]
        public void FailedReplyIsADeviceError(HttpStatusCode status, string body, string error)
        {
            var ex = Assert.Throws<DeviceException>(() => Client(status, body).GetDeviceStatus(new DeviceStatusRequestModel()));

            Assert.Equal(Text(error), ex.Message);
        }

        [Fact]
        public void OtherHttpErrorNamesItsStatus()
        {
            var ex = Assert.Throws<DeviceException>(() => Client(HttpStatusCode.NotFound, "").GetDeviceStatus(new DeviceStatusRequestModel()));

            Assert.Contains("404", ex.Message);
        }

        [Fact]
        public void ClientThrowsInvalidDocButReturnsOtherCodes()
        {
            var ex = Assert.Throws<DeviceException>(() => Client(HttpStatusCode.OK, "{\"rc\":\"INVALID_DOC\"}").OpenSession(new OpenSessionRequestModel()));
            Assert.Equal(ValrilinResources.ErrorInvalidDocFormat, ex.Message);

            var response = Client(HttpStatusCode.OK, "{\"rc\":\"SHIFT_MUST_BE_OPENED\"}").OpenSession(new OpenSessionRequestModel());
            Assert.Equal(ApiErrors.ShiftMustBeOpened, response.Code);
        }

        [Fact]
        public void PrintByExternalIdReadsTheDocumentFromTheTopLevel()
        {
            var body = "{\"rc\":\"SUCCESS\",\"fdNumber\":42,\"fpd\":\"3141\",\"shiftNumber\":7,\"receiptNumber\":5,\"data\":{\"fdNumber\":1}}";

            var data = Client(HttpStatusCode.OK, body).PrintByExternalId(PrintByIdRequestModel.CreateFrom("op-1")).Data;

            Assert.Equal((42L, "3141", 7L, 5L), (data.FdNumber, data.Fpd, data.ShiftNumber, data.ReceiptNumber));
        }

        static readonly HostLog Log = new HostLog(TextWriter.Null);

        static ApiClient Client(HttpStatusCode status, string body) =>
            new ApiClient("http://device", Log, new HttpClient(new FixedReply(status, body)));

        sealed class FixedReply : HttpMessageHandler
        {
            readonly HttpStatusCode status;
            readonly string body;

            public FixedReply(HttpStatusCode status, string body)
            {
                this.status = status;
                this.body = body;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
                Task.FromResult(new HttpResponseMessage(status) { Content = new StringContent(body, Encoding.UTF8, "application/json") });
        }
    }
}
