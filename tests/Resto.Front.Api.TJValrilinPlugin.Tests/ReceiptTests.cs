/*
 * Tests how cheques and corrections become device requests by calling the request models directly,
 * with no device or server. Settings builds plug-in settings with a chosen default tax type.
 * Cheque registers its order in this instance's HostOperations, so order and reserve comments can
 * be found. Refusals are checked by their DeviceException message against resource strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrontHost;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.TJValrilinPlugin.Api.Models;
using Resto.Front.Api.TJValrilinPlugin.Resources;
using Xunit;

namespace Resto.Front.Api.TJValrilinPlugin.Tests
{
    public class ReceiptTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test starts with no orders or
        /// reserves.
        /// </summary>
        readonly HostOperations operations = new HostOperations();

        static ValrilinSettings Settings(string taxType = "GENERAL")
        {
            var settings = ValrilinSettings.CreateDefault();
            // Only the chosen value stays marked default; all others are unmarked.
            settings.CustomSettings.OfType<DeviceEnumSetting>().Single(s => s.Name == "TaxType").Values.ForEach(v => v.IsDefault = v.Name == taxType);
            return new ValrilinSettings(settings);
        }

        /// <summary>
        /// Unlike Harness.Cheque, this always adds a card payment, even one of zero.
        /// </summary>
        ChequeTask Cheque(decimal resultSum, decimal cash, decimal card, params ChequeSale[] sales)
        {
            var orderId = Guid.NewGuid();
            operations.Orders[orderId] = new HostOrder { Comment = "У окна" };
            return new ChequeTask
            {
                OrderId = orderId,
                OrderNumber = 17,
                Sales = sales.ToList(),
                CashPayment = cash,
                CardPayments = new List<ChequeCardPayment> { new ChequeCardPayment { Sum = card } },
                ResultSum = resultSum
            };
        }

        ReceiptRequestModel Receipt(ChequeTask cheque, ValrilinSettings settings = null) =>
            ReceiptRequestModel.CreateFrom(cheque, settings ?? Settings(), "op-1", operations);

        [Fact]
        public void OutsideTheGeneralTaxTypeThereIsNoVat()
        {
            var receipt = Receipt(Cheque(120, 120, 0, Harness.Sale("Стейк", 120, 1, 120)), Settings("SIMPLIFIED1"));

            Assert.Null(receipt.Taxes.Vats);
        }

        [Fact]
        public void CustomMessageOfABanquetHasTheSurchargeOrderNumberAndReserveComment()
        {
            // The lines sum to 200 + 50 = 250 and the cheque to 260, so the message shows a
            // surcharge of 10.00.
            var cheque = Cheque(260, 260, 0, Harness.Sale("Суп", 100, 2, 200), Harness.Sale("Хлеб", 50, 1, 50));
            var reserveId = Guid.NewGuid();
            operations.Reserves[reserveId] = new HostReserve { Comment = "Банкет на 20 персон" };
            // Replaces the plain order with a banquet one, so the reserve's comment is expected
            // instead of the order's.
            operations.Orders[cheque.OrderId] = new HostOrder { Comment = "У окна", IsBanquetOrder = true, ReserveId = reserveId };

            // The three lines are joined with Environment.NewLine, in this order: surcharge, order
            // number, comment.
            var expected = string.Join(Environment.NewLine,
                string.Format(ValrilinResources.IncreaseMessageFormat, "10.00"),
                string.Format(ValrilinResources.CustomMessageOrderNumberFormat, 17),
                string.Format(ValrilinResources.CustomMessageCommentFormat, "Банкет на 20 персон"));
            Assert.Equal(expected, Receipt(cheque).CustomMessage);
        }

        [Fact]
        public void PrepaymentLinesAreAdvancesWithoutVat()
        {
            var cheque = Cheque(300, 300, 0, Harness.Sale("Суп", 100, 1, 100), Harness.Sale("Стейк", 200, 1, 200));
            // One prepayment id is enough to turn every line into an advance.
            cheque.PrepaymentIds = new List<Guid> { Guid.NewGuid() };

            var receipt = Receipt(cheque);

            Assert.Equal(new[] { "ADVANCE", "ADVANCE" }, receipt.Products.Select(p => p.Commodity));
            Assert.Null(receipt.Taxes.Vats);
        }

        [Fact]
        public void LinesWithoutPositiveSumAreDropped()
        {
            var receipt = Receipt(Cheque(100, 100, 0, Harness.Sale("Суп", 100, 1, 100), Harness.Sale("Хлеб", 0, 1, 0), Harness.Sale("Возврат", -5, 1, -5)));

            Assert.Equal("Суп", receipt.Products.Single().Name);
        }

        [Fact]
        public void ZeroChequeIsRefused()
        {
            // With its only line at zero and a result of zero, the cheque is refused while the
            // request is built.
            var ex = Assert.Throws<DeviceException>(() => Receipt(Cheque(0, 0, 0, Harness.Sale("Вода", 0, 1, 0))));

            Assert.Equal(ValrilinResources.ZeroChequeErrorFormat, ex.Message);
        }

        /// <summary>
        /// The defaults give a valid correction of 500 in cash, and each test breaks one part of
        /// it.
        /// </summary>
        static Ffd11CorrectionTask Correction(CorrectionReason reason = CorrectionReason.Independent, string date = "2024-03-05 14:07:00") =>
            new Ffd11CorrectionTask
            {
                Id = Guid.NewGuid(),
                Sales = { Harness.Sale("Стейк", 500, 1, 500) },
                CashPayment = 500,
                ResultSum = 500,
                CorrectionReason = reason,
                DocumentDate = date,
                DocumentNumber = "88"
            };

        static string Refusal(Func<CorrectionReceiptRequestModel> create) =>
            Assert.Throws<DeviceException>(() => create()).Message;

        [Theory]
        [InlineData(nameof(Ffd11CorrectionTask.PrepaymentSum), nameof(ValrilinResources.CorrectionReceiptDoesNotSupportPrepayment))]
        [InlineData(nameof(Ffd11CorrectionTask.CreditSum), nameof(ValrilinResources.CorrectionReceiptDoesNotSupportCredit))]
        [InlineData(nameof(Ffd11CorrectionTask.ConsiderationSum), nameof(ValrilinResources.CorrectionReceiptDoesNotSupportConsideration))]
        public void CorrectionRefusesUnsupportedSums(string sum, string error)
        {
            var task = Correction();
            // The InlineData names the property, which is set here to 10 by reflection.
            typeof(Ffd11CorrectionTask).GetProperty(sum).SetValue(task, 10m);

            Assert.Equal(ValrilinResources.ResourceManager.GetString(error), Refusal(() => CorrectionReceiptRequestModel.CreateFrom(task, Settings())));
        }

        [Theory]
        [InlineData(null, nameof(ValrilinResources.DocumentDateIsNotSpecified))]
        [InlineData("05.03.2024", nameof(ValrilinResources.DocumentDateHasWrongFormat))]
        public void CorrectionRefusesMissingOrMisformattedDate(string date, string error)
        {
            var message = Refusal(() => CorrectionReceiptRequestModel.CreateFrom(Correction(date: date), Settings()));

            // The expected text fills the resource with the given date, null or not, and the
            // format yyyy-MM-dd HH:mm:ss.
            Assert.Equal(string.Format(ValrilinResources.ResourceManager.GetString(error), date, "yyyy-MM-dd HH:mm:ss"), message);
        }

        [Fact]
        public void CorrectionCarriesTypeAndOriginalDocument()
        {
            // Asia/Yekaterinburg is five hours ahead of UTC, so reading the date as UTC would put
            // the timestamp 18000 seconds off.
            LocalZone.Run("Asia/Yekaterinburg", () =>
            {
                var model = CorrectionReceiptRequestModel.CreateFrom(Correction(), Settings());

                // The document's local time at +05:00, so 14:07 local is 09:07 UTC, and the
                // timestamp must be its Unix seconds.
                var local = new DateTimeOffset(2024, 3, 5, 14, 7, 0, TimeSpan.FromHours(5));
                // Independent is sent as SELF, and DocumentNumber becomes the reason's order
                // number.
                Assert.Equal(("SELF", "88", local.ToUnixTimeSeconds()),
                    (model.CorrectionType, model.CorrectionReason.OrderNumber, model.CorrectionReason.Timestamp));
            });
        }

        [Fact]
        public void UndefinedCorrectionReasonIsRefused()
        {
            var message = Refusal(() => CorrectionReceiptRequestModel.CreateFrom(Correction((CorrectionReason)99), Settings()));

            // An undefined enum value formats as its number, so the message is expected to show
            // 99.
            Assert.Equal(string.Format(ValrilinResources.UnknownCorrectionType, (CorrectionReason)99), message);
        }
    }

    /// <summary>Runs code with another local time zone, so local/UTC mix-ups show on a UTC machine.</summary>
    internal static class LocalZone
    {
        /// <summary>
        /// TZ sets the local zone where the runtime reads it; ClearCachedData makes
        /// TimeZoneInfo.Local load it again, and is called again after restoring.
        /// </summary>
        public static void Run(string zone, Action action)
        {
            var previous = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
            try
            {
                // If the zone did not take effect and the offset stays zero, the test fails
                // instead of passing trivially.
                Assert.NotEqual(TimeSpan.Zero, TimeZoneInfo.Local.BaseUtcOffset);
                action();
            }
            finally
            {
                // A previous value of null removes the variable again.
                Environment.SetEnvironmentVariable("TZ", previous);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
