/*
 * Wraps a telemetry collector so that no telemetry failure reaches the caller: every call is
 * caught and logged as a warning. Initialize replaces any previous collector, so it can run again
 * when settings change. Tracking calls made before any collector exists throw internally and are
 * only logged.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;

namespace Resto.Front.Api.TJValrilinPlugin.Services.Telemetry
{
    internal sealed class TelemetryService : ITelemetryService
    {
        private HttpClient httpClient;
        private ILog log;
        private ITelemetryCollector collector;

        public TelemetryService(HttpClient httpClient, ILog log)
        {
            this.httpClient = httpClient;
            this.log = log;
        }

        public void Dispose()
        {
            collector?.Dispose();
        }

        public void Initialize(ValrilinSettings settings)
        {
            try
            {
                // The old collector is disposed first, so its providers stop exporting before the
                // new ones start.
                collector?.Dispose();
                collector = new TelemetryCollector(httpClient, log);
                collector.Initialize(settings);
                log.Info("Telemetry: initialized successfully.");
            }
            catch (Exception ex)
            {
                log.WarnFormat("Telemetry: failed to initialize OpenTelemetry: {0}", ex);
            }
        }

        public void TrackPluginStarted()
        {
            try
            {
                collector.TrackPluginStarted();
                log.Info("Telemetry was written for TrackPluginStarted");
            }
            catch (Exception ex)
            {
                log.WarnFormat("Telemetry error (plugin.started): {0}", ex.Message);
            }
        }

        /// <summary>
        /// CallerMemberName fills name with the calling member, so a call from CloseOrder records
        /// the operation CloseOrder.
        /// </summary>
        public ITelemetryOperation StartOperation([CallerMemberName] string name = "")
        {
            try
            {
                var operation = collector.StartOperation(name);
                
                log.Info("Telemetry operation started");

                return operation;
            }
            catch (Exception ex)
            {
                log.WarnFormat("Telemetry error (operation.started): {0}", ex.Message);

                // On failure, callers still get an operation object built with no parts, so they
                // need no null check.
                return new ComplexTelemetryOperation(log, Array.Empty<ITelemetryOperation>());
            }
        }
    }
}
