/*
 * The typed view of the device settings that the front-end keeps for this cash register, and the
 * default settings the factory offers, labelled from the resources. Each property finds its
 * setting by name; an enum setting yields the chosen value, whose Name is the code the device
 * takes.
 */
using System.Collections.Generic;
using System.Linq;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.TJValrilinPlugin.Api.Enums;
using Resto.Front.Api.TJValrilinPlugin.Resources;

namespace Resto.Front.Api.TJValrilinPlugin
{
    /// <summary>
    /// Keeps no copies of the values: every property reads the wrapped CashRegisterSettings each
    /// time it is accessed, so a change to those settings shows at the next read.
    /// </summary>
    internal sealed class ValrilinSettings
    {
        /// <summary>
        /// The device runs beside the front-end unless the user says otherwise.
        /// </summary>
        private const string DefaultDeviceIP = "127.0.0.1";

        /// <summary>
        /// The settings must contain every named custom setting that CreateDefault adds. A missing
        /// one is only found later, when its property is read and First throws
        /// InvalidOperationException.
        /// </summary>
        public ValrilinSettings(CashRegisterSettings settings)
        {
            CashRegisterSettings = settings;
        }

        public CashRegisterSettings CashRegisterSettings { get; }

        /// <summary>
        /// The IP and port stay as the text the user typed; nothing here checks their format or
        /// that the port is numeric.
        /// </summary>
        public DeviceStringSetting DeviceIP => Get<DeviceStringSetting>(nameof(DeviceIP));

        public DeviceStringSetting DevicePort => Get<DeviceStringSetting>(nameof(DevicePort));

        /// <summary>
        /// The boolean Value is nullable, and XReportRequestModel.CreateDefault reads it with
        /// .Value, so a null here makes that call throw.
        /// </summary>
        public DeviceBooleanSetting PrintSlip => Get<DeviceBooleanSetting>(nameof(PrintSlip));

        /// <summary>
        /// Defaults to null, so code that reads this setting has to handle a missing address.
        /// </summary>
        public DeviceStringSetting EmailForCheque => Get<DeviceStringSetting>(nameof(EmailForCheque));

        /// <summary>
        /// Returns the value flagged IsDefault, which is how an enum setting records the user's
        /// choice. If no value is flagged, First throws InvalidOperationException; if several are
        /// flagged, the first in list order wins. With the default list, TaxType.Name is GENERAL
        /// until another value is flagged.
        /// </summary>
        public DeviceEnumSettingValue TaxType => Get<DeviceEnumSetting>(nameof(TaxType)).Values.First(value => value.IsDefault);

        /// <summary>
        /// Follows the same rule as TaxType. The chosen Name is one of the VatCodes constants, so
        /// it can be passed to VatCodes.GetValue: STANDARD gives 20 and ZERO gives 0.
        /// </summary>
        public DeviceEnumSettingValue VatCode => Get<DeviceEnumSetting>(nameof(VatCode)).Values.First(value => value.IsDefault);

        /// <summary>
        /// Defaults to an empty string, while the export interval and the auth token default to
        /// null.
        /// </summary>
        public DeviceStringSetting TelemetryCollectorUrl => Get<DeviceStringSetting>(nameof(TelemetryCollectorUrl));

        /// <summary>
        /// In minutes.
        /// </summary>
        public DeviceNumberSetting TelemetryExportInterval => Get<DeviceNumberSetting>(nameof(TelemetryExportInterval));

        public DeviceStringSetting TelemetryAuthToken => Get<DeviceStringSetting>(nameof(TelemetryAuthToken));

        /// <summary>
        /// Metrics and traces are switched on separately, and both switches start as false.
        /// </summary>
        public DeviceBooleanSetting TelemetryCollectMetrics => Get<DeviceBooleanSetting>(nameof(TelemetryCollectMetrics));

        public DeviceBooleanSetting TelemetryCollectTraces => Get<DeviceBooleanSetting>(nameof(TelemetryCollectTraces));

        /// <summary>
        /// Finds a setting by both type and Name. A setting with the right name but a different
        /// setting class is skipped as if it were absent, and when names repeat, the first in list
        /// order is used. Keys come from nameof, so renaming a property changes its key and leaves
        /// settings stored under the old name unfound.
        /// </summary>
        private T Get<T>(string name) where T : DeviceSetting =>
            CashRegisterSettings.CustomSettings.OfType<T>().First(setting => setting.Name == name);

        /// <summary>
        /// Builds a new object on each call, so callers of the factory's DefaultDeviceSettings can
        /// change the returned lists without affecting later calls.
        /// </summary>
        public static CashRegisterSettings CreateDefault()
        {
            // Each Name must match the nameof of its property above, because Get uses that name as
            // its key. Each enum list flags exactly one value, GENERAL and STANDARD, and those are
            // what TaxType and VatCode return until changed. Labels come from the resources,
            // except for PrintSlip and EmailForCheque, which use fixed Russian text.
            return new CashRegisterSettings
            {
                CustomSettings = new List<DeviceSetting>
                {
                    new DeviceStringSetting { Name = nameof(DeviceIP), Label = ValrilinResources.DeviceIP, Value = DefaultDeviceIP },
                    new DeviceStringSetting { Name = nameof(DevicePort), Label = ValrilinResources.DevicePort, Value = ValrilinResources.DefaultDevicePort },
                    new DeviceBooleanSetting { Name = nameof(PrintSlip), Label = "Печатать слип", Value = false },
                    new DeviceStringSetting { Name = nameof(EmailForCheque), Label = "Email для чека", Value = null },
                    new DeviceEnumSetting
                    {
                        Name = nameof(TaxType),
                        Label = ValrilinResources.TaxType,
                        Values = new List<DeviceEnumSettingValue>
                        {
                            new DeviceEnumSettingValue { Name = "GENERAL", Label = ValrilinResources.TaxTypeGeneral, IsDefault = true },
                            new DeviceEnumSettingValue { Name = "SIMPLIFIED1", Label = ValrilinResources.TaxTypeSimplified1 },
                            new DeviceEnumSettingValue { Name = "SIMPLIFIED2", Label = ValrilinResources.TaxTypeSimplified2 },
                            new DeviceEnumSettingValue { Name = "SIMPLIFIED3", Label = ValrilinResources.TaxTypeSimplified3 },
                            new DeviceEnumSettingValue { Name = "SIMPLIFIED4", Label = ValrilinResources.TaxTypeSimplified4 },
                            new DeviceEnumSettingValue { Name = "SIMPLIFIED5", Label = ValrilinResources.TaxTypeSimplified5 },
                            new DeviceEnumSettingValue { Name = "SIMPLIFIED6", Label = ValrilinResources.TaxTypeSimplified6 },
                            new DeviceEnumSettingValue { Name = "SPECIAL", Label = ValrilinResources.TaxTypeSpecial },
                        }
                    },
                    new DeviceEnumSetting
                    {
                        Name = nameof(VatCode),
                        Label = ValrilinResources.Vat,
                        Values = new List<DeviceEnumSettingValue>
                        {
                            new DeviceEnumSettingValue { Name = VatCodes.Standard, Label = ValrilinResources.VatCodeStandard, IsDefault = true },
                            new DeviceEnumSettingValue { Name = VatCodes.Reduced1, Label = ValrilinResources.VatCodeReduced1 },
                            new DeviceEnumSettingValue { Name = VatCodes.Reduced2, Label = ValrilinResources.VatCodeReduced2 },
                            new DeviceEnumSettingValue { Name = VatCodes.Reduced3, Label = ValrilinResources.VatCodeReduced3 },
                            new DeviceEnumSettingValue { Name = VatCodes.Reduced4, Label = ValrilinResources.VatCodeReduced4 },
                            new DeviceEnumSettingValue { Name = VatCodes.Zero, Label = ValrilinResources.VatCodeZero },
                            new DeviceEnumSettingValue { Name = VatCodes.Export, Label = ValrilinResources.VatCodeExport },
                        }
                    },
                    new DeviceStringSetting { Name = nameof(TelemetryCollectorUrl), Label = ValrilinResources.TelemetryCollectorUrl, Value = string.Empty },
                    new DeviceNumberSetting { Name = nameof(TelemetryExportInterval), Label = ValrilinResources.TelemetryExportInterval, Value = null },
                    new DeviceStringSetting { Name = nameof(TelemetryAuthToken), Label = ValrilinResources.TelemetryAuthToken, Value = null },
                    new DeviceBooleanSetting { Name = nameof(TelemetryCollectMetrics), Label = ValrilinResources.TelemetryCollectMetrics, Value = false },
                    new DeviceBooleanSetting { Name = nameof(TelemetryCollectTraces), Label = ValrilinResources.TelemetryCollectTraces, Value = false },
                }
            };
        }
    }
}
