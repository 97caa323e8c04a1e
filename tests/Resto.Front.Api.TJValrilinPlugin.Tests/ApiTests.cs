/*
 * Checks how the API client turns device replies into DeviceException messages, with no network.
 * Every client here is built over an HttpClient whose handler answers each request with one fixed
 * status and body. Each test then compares the thrown message with a resource string, or looks for
 * a code or status in it.
 */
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
        /// <summary>
        /// Builds a reply that carries only a code and no data.
        /// </summary>
        static ApiResponse<object> Response(string code) => new ApiResponse<object> { Code = code };

        /// <summary>
        /// Looks a resource up by name in the current UI culture; the theories pass names with
        /// nameof because attribute arguments must be constants.
        /// </summary>
        static string Text(string resource) => ValrilinResources.ResourceManager.GetString(resource);

        [Fact]
        public void UnknownCodeOrSuccessWithoutDataIsADeviceError()
        {
            var ex = Record.Exception(() => Response("WEIRD_CODE").ThrowIfUnsuccessful());
            Assert.IsType<DeviceException>(ex);
            Assert.Contains("WEIRD_CODE", ex.Message);

            // A SUCCESS code without data is refused by the check that also demands data, with the
            // empty-response text.
            ex = Assert.Throws<DeviceException>(() => Response("SUCCESS").ThrowIfUnsuccessfulOrEmptyData());
            Assert.Equal(ValrilinResources.ErrorEmptyResponse, ex.Message);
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
        public void ClientThrowsInvalidDoc()
        {
            var ex = Assert.Throws<DeviceException>(() => Client(HttpStatusCode.OK, "{\"rc\":\"INVALID_DOC\"}").OpenSession(new OpenSessionRequestModel()));

            Assert.Equal(ValrilinResources.ErrorInvalidDocFormat, ex.Message);
        }

        static readonly HostLog Log = new HostLog(TextWriter.Null);

        /// <summary>
        /// The base address is never resolved, since the handler answers every request itself; the
        /// log writes to TextWriter.Null.
        /// </summary>
        internal static ApiClient Client(HttpStatusCode status, string body) =>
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

            /// <summary>
            /// Ignores the request and builds a new message with the same status and JSON-typed
            /// UTF-8 body on each call, so every method of one client gets the same reply.
            /// </summary>
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
                Task.FromResult(new HttpResponseMessage(status) { Content = new StringContent(body, Encoding.UTF8, "application/json") });
        }
    }
}
