// Stand-in for the restaurant front-end's plug-in API: the settings, tasks and results that the
// front-end and the plug-in exchange. Only the members the plug-in uses, written from its code.
using System;
using System.Collections.Generic;

namespace Resto.Front.Api.Data.Device.Settings
{
    public class DeviceSettings
    {
        public bool Autorun { get; set; }
        public List<DeviceSetting> CustomSettings { get; set; } = new List<DeviceSetting>();
    }

    public class CashRegisterSettings : DeviceSettings
    {
    }

    public abstract class DeviceSetting
    {
        public string Name { get; set; }
        public string Label { get; set; }
    }

    public sealed class DeviceStringSetting : DeviceSetting
    {
        public string Value { get; set; }
    }

    public sealed class DeviceBooleanSetting : DeviceSetting
    {
        public bool Value { get; set; }
    }

    public sealed class DeviceNumberSetting : DeviceSetting
    {
        public decimal? Value { get; set; }
    }

    /// <summary>A choice among values; the chosen one is marked IsDefault.</summary>
    public sealed class DeviceEnumSetting : DeviceSetting
    {
        public List<DeviceEnumSettingValue> Values { get; set; } = new List<DeviceEnumSettingValue>();
    }

    public sealed class DeviceEnumSettingValue
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public bool IsDefault { get; set; }
    }
}

namespace Resto.Front.Api.Data.Device.Tasks
{
    public abstract class DeviceTask
    {
        public Guid? Id { get; set; }
    }

    public sealed class ChequeSale
    {
        public string Name { get; set; }
        public decimal? Price { get; set; }
        public decimal? Amount { get; set; }
        public decimal? Sum { get; set; }
        public string CommodityMark { get; set; }
    }

    public sealed class ChequeCardPayment
    {
        public decimal Sum { get; set; }
    }

    public class ChequeTask : DeviceTask
    {
        public List<ChequeSale> Sales { get; set; } = new List<ChequeSale>();
        public List<ChequeCardPayment> CardPayments { get; set; } = new List<ChequeCardPayment>();
        public decimal CashPayment { get; set; }
        public decimal PrepaymentSum { get; set; }
        public List<Guid> PrepaymentIds { get; set; }
        public decimal ResultSum { get; set; }
        public bool IsRefund { get; set; }
        public Guid OrderId { get; set; }
        public int OrderNumber { get; set; }
    }

    public enum CorrectionReason
    {
        Independent,
        ByPrescription
    }

    public sealed class Ffd11CorrectionTask : ChequeTask
    {
        public decimal CreditSum { get; set; }
        public decimal ConsiderationSum { get; set; }
        public CorrectionReason CorrectionReason { get; set; }
        public string DocumentDate { get; set; }
        public string DocumentNumber { get; set; }
    }

    public sealed class OpenSessionTask : DeviceTask
    {
        public string CashierName { get; set; }
    }

    public sealed class ZReportTask : DeviceTask { }
    public sealed class XReportTask : DeviceTask { }
    public sealed class PayInTask : DeviceTask { public decimal Sum { get; set; } }
    public sealed class PayOutTask : DeviceTask { public decimal Sum { get; set; } }
    public sealed class GetCashRegisterStatusTask : DeviceTask { }
    public sealed class PrintTextTask : DeviceTask { }
    public sealed class DirectIoTask : DeviceTask { }
    public sealed class BillTask : DeviceTask { }
    public sealed class CustomerDisplayTextTask : DeviceTask { }
    public sealed class CheckFfd12MarkingTask : DeviceTask { }
    public sealed class Ffd10CorrectionTask : DeviceTask { }
    public sealed class GetFiscalTagsTask : DeviceTask { }
}

namespace Resto.Front.Api.Data.Device.Results
{
    using Resto.Front.Api.Data.Device.Settings;

    public sealed class DeviceInfo
    {
        public State State { get; set; }
        public string Comment { get; set; }
        public DeviceSettings Settings { get; set; }
    }

    public sealed class CashRegisterResult
    {
        public CashRegisterResult(decimal? cashSum, decimal? totalIncomeSum, int? session, string serialNumber,
            string documentNumber, int? billNumber, int? saleNumber, string rtcDateTime)
        {
            CashSum = cashSum;
            TotalIncomeSum = totalIncomeSum;
            Session = session;
            SerialNumber = serialNumber;
            DocumentNumber = documentNumber;
            BillNumber = billNumber;
            SaleNumber = saleNumber;
            RtcDateTime = rtcDateTime;
        }

        public decimal? CashSum { get; set; }
        public decimal? TotalIncomeSum { get; set; }
        public int? Session { get; set; }
        public string SerialNumber { get; set; }
        public string DocumentNumber { get; set; }
        public string DocumentSign { get; set; }
        public int? BillNumber { get; set; }
        public int? SaleNumber { get; set; }
        public string RtcDateTime { get; set; }
    }

    public sealed class CashRegisterStatus
    {
        public string SerialNumber { get; set; }
        public int? SessionNumber { get; set; }
        public int SessionStatus { get; set; }
        public bool IsOfdConnected { get; set; }
        public int? OfdBufferedDocuments { get; set; }
        public int? OfdDocumentNumber { get; set; }
        public string OfdTaxpayerIdNumber { get; set; }
        public string RegistrationNumber { get; set; }
        public string OfdOrgName { get; set; }
        public string OfdSalesAddress { get; set; }
        public bool NearPaperEnd { get; set; }
        public bool FiscalStorage { get; set; }
        public bool OfflineMode { get; set; }
    }

    public sealed class CashRegisterDriverParameters
    {
        public bool CanPrintBarcode { get; set; }
        public bool CanPrintImage { get; set; }
        public bool CanPrintLogo { get; set; }
        public bool CanPrintQRCode { get; set; }
        public bool CanPrintText { get; set; }
        public bool CanUseFontSizes { get; set; }
        public int? Dpi { get; set; }
        public int Font0Width { get; set; }
        public int Font1Width { get; set; }
        public int Font2Width { get; set; }
        public bool IsCustomDuplicateCheckSupported { get; set; }
        public bool PrintDetailedChequeWithPrepay { get; set; }
    }

    public sealed class FiscalRegisterPaymentType
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class FiscalRegisterTaxItem { }
    public sealed class SupportedCommand { }

    public sealed class QueryInfoResult
    {
        public bool CapQueryElectronicJournalByLastSession { get; set; }
        public List<FiscalRegisterPaymentType> PaymentTypesInfo { get; set; }
        public List<FiscalRegisterTaxItem> TaxesInfo { get; set; }
        public List<SupportedCommand> SupportedCommands { get; set; }
    }

    public sealed class DirectIoResult { }
    public sealed class CheckFfd12MarkingResult { }
    public sealed class FiscalTagsResult { }
}
