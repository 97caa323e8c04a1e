/*
 * Checks the UpdateWith extensions, which copy an operation's session and document number into a
 * cash register status and narrow a long receipt number into an int field.
 */
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Extensions;
using Resto.Front.Api.TJValrilinPlugin.Models;
using Resto.Front.Api.TJValrilinPlugin.Resources;
using Xunit;

namespace Resto.Front.Api.TJValrilinPlugin.Tests
{
    public class UpdateTests
    {
        [Fact]
        public void OperationDataMarksTheSessionOpen()
        {
            var status = new CashRegisterStatus { SessionStatus = 0 };

            // SessionStatus goes from 0 to 1, and session 9 and document 43 are copied over.
            status.UpdateWith(new OperationData { Session = 9, DocumentNumber = 43 });

            Assert.Equal((1, 9, 43), (status.SessionStatus, status.SessionNumber, status.OfdDocumentNumber));
        }

        [Fact]
        public void NumberBeyondInt32IsADeviceError()
        {
            // 3,000,000,000 exceeds int.MaxValue (2,147,483,647), so UpdateWith throws instead of
            // storing the number.
            var ex = Record.Exception(() => new OperationData().UpdateWith(new ReceiptResponseModel { FdNumber = 3_000_000_000L }));

            Assert.IsType<DeviceException>(ex);
            // The message names the field, its value and the int range.
            Assert.Equal(string.Format(ValrilinResources.IntOverflow, "FdNumber", 3_000_000_000L, int.MinValue, int.MaxValue), ex.Message);
        }
    }
}
