/*
 * Turns the plugin settings into an immutable telemetry configuration. Service identity comes from
 * the plugin assembly, and the OTLP metrics and traces URLs are derived from one collector base
 * URL. It also carries the token, the two signal switches and an export interval clamped to at
 * least one minute.
 */
using System;

namespace Resto.Front.Api.TJValrilinPlugin.Services.Telemetry
{
    internal sealed class TelemetryConfiguration
    {
        public string ServiceName { get; private set; }
        
        public string ServiceVersion { get; private set; }
        
        public bool CollectMetrics { get; private set; }
        
        public bool CollectTraces { get; private set; }
        
        public string TracesEndpoint { get; private set; }
        
        public string MetricsEndpoint { get; private set; }
        
        public string AuthToken { get; private set; }
        
        public TimeSpan ExportInterval { get; private set; }

        private TelemetryConfiguration()
        {
        }

        public static TelemetryConfiguration CreateFrom(ValrilinSettings settings)
        {
            // The service name and version come from the assembly that holds Plugin, and the
            // version is its full four-part string.
            var assemblyName = typeof(Plugin).Assembly.GetName();
            var pluginName = assemblyName.Name;
            var pluginVersion = assemblyName.Version.ToString();

            var endpoints = MapEndpoints(settings.TelemetryCollectorUrl.Value);

            // The setting is in minutes. A missing value reads as 0, and the int cast truncates
            // any fraction before clamping.
            var exportInterval = GetCorrectInterval((int)settings.TelemetryExportInterval.Value.GetValueOrDefault());

            var configuration = new TelemetryConfiguration
            {
                ServiceName = pluginName,
                ServiceVersion = pluginVersion,
                AuthToken = settings.TelemetryAuthToken.Value,
                CollectMetrics = settings.TelemetryCollectMetrics.Value,
                CollectTraces = settings.TelemetryCollectTraces.Value,
                MetricsEndpoint = endpoints.MetricsEndpoint,
                TracesEndpoint = endpoints.TracesEndpoint,
                ExportInterval = exportInterval
            };

            return configuration;
        }

        private static TimeSpan GetCorrectInterval(int minutes)
        {
            // Values below 1, including 0 and negatives, become one minute: 0 gives 1 minute,
            // while 10 stays 10 minutes.
            return TimeSpan.FromMinutes(Math.Max(1, minutes));
        }

        private static (string MetricsEndpoint, string TracesEndpoint) MapEndpoints(string endpointUrl)
        {
            // Trailing slashes are stripped so the paths join cleanly: a base URL ending in / maps
            // to base/v1/metrics and base/v1/traces.
            var url = endpointUrl?.TrimEnd('/') ?? string.Empty;

            // Null, empty or slash-only input yields two empty endpoints.
            if (string.IsNullOrEmpty(url))
                return (string.Empty, string.Empty);

            var metricsEndpoint = $"{url}/v1/metrics";
            var tracesEndpoint = $"{url}/v1/traces";

            return (metricsEndpoint, tracesEndpoint);
        }
    }
}
