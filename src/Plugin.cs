/*
 * The plug-in's start. The front-end creates Plugin, which registers the cash register factory;
 * the front-end then creates each device through the factory. A device is the CashRegister wrapped
 * in the telemetry decorator, with a telemetry service of its own. Disposing the plug-in releases
 * the registration and every telemetry service the factory made.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Devices;
using Resto.Front.Api.TJValrilinPlugin.Resources;
using Resto.Front.Api.TJValrilinPlugin.Services;
using Resto.Front.Api.TJValrilinPlugin.Services.Telemetry;

namespace Resto.Front.Api.TJValrilinPlugin
{
    public sealed class Plugin : IFrontPlugin
    {
        private readonly CashRegisterFactory factory = new CashRegisterFactory();
        private readonly IDisposable registration;

        public Plugin()
        {
            registration = PluginContext.Operations.RegisterCashRegisterFactory(factory);
        }

        public void Dispose()
        {
            registration.Dispose();
            factory.Dispose();
        }
    }

    internal sealed class CashRegisterFactory : ICashRegisterFactory, IDisposable
    {
        /// <summary>
        /// Lent to every telemetry exporter; released with the factory.
        /// </summary>
        private readonly HttpClient telemetryHttpClient = new HttpClient();
        private readonly List<ITelemetryService> telemetryServices = new List<ITelemetryService>();

        public string CodeName => "Valrilin";

        public string DeviceName => ValrilinResources.FiscalRegisterName;

        public CashRegisterSettings DefaultDeviceSettings => ValrilinSettings.CreateDefault();

        public ICashRegister Create(Guid deviceId, CashRegisterSettings settings)
        {
            var valrilinSettings = new ValrilinSettings(settings);
            var telemetry = new TelemetryService(telemetryHttpClient, PluginContext.Log);
            telemetryServices.Add(telemetry);

            var cashRegister = new CashRegister(deviceId, valrilinSettings, PluginContext.Log, new ReceiptsProcessingService());
            return new CashRegisterTelemetryDecorator(cashRegister, telemetry, valrilinSettings);
        }

        public void Dispose()
        {
            telemetryServices.ForEach(telemetry => telemetry.Dispose());
            telemetryHttpClient.Dispose();
        }
    }
}
