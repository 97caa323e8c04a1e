/*
 * Sets up OpenTelemetry metric and trace pipelines that export over OTLP HTTP/protobuf, and
 * records plugin starts and named operations into them. The constructor creates the meter and its
 * three fixed counters, but nothing is exported until Initialize builds the providers from the
 * settings. Before that, and for any signal that is switched off, the tracking methods do nothing,
 * because configuration or tracer is still null. StartOperation bundles per-name counters, the
 * general counters and a span into one operation object, which the caller completes and disposes.
 * Dispose tears down the meter and both providers.
 */
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.Net.Http;
using OpenTelemetry;
using OpenTelemetry.Exporter;
using OpenTelemetry.Metrics;
using OpenTelemetry.Resources;
using OpenTelemetry.Trace;

namespace Resto.Front.Api.TJValrilinPlugin.Services.Telemetry
{
    internal sealed class TelemetryCollector : ITelemetryCollector
    {
        /// <summary>
        /// One meter serves both signals: its name and version also name the trace source and the
        /// tracer, so metrics and spans share the assembly identity.
        /// </summary>
        private readonly Meter meter;

        private readonly Counter<long> pluginStartedCounter;
        private readonly Counter<long> generalSuccessCounter;
        private readonly Counter<long> generalFailsCounter;

        private readonly HttpClient httpClient;
        private readonly ILog log;
        
        private MeterProvider meterProvider;
        private TracerProvider tracerProvider;
        private Tracer tracer;

        private TelemetryConfiguration configuration;
        
        /// <summary>
        /// False until Initialize has stored a configuration.
        /// </summary>
        private bool CollectMetrics => configuration?.CollectMetrics == true;
        
        /// <summary>
        /// Also requires the tracer, which exists only after Initialize has built the trace
        /// provider.
        /// </summary>
        private bool CollectTraces => configuration?.CollectTraces == true && tracer != null;

        public TelemetryCollector(HttpClient httpClient, ILog log)
        {
            this.httpClient = httpClient;
            this.log = log;

            var assemblyName = GetType().Assembly.GetName();
            
            this.meter = new Meter(assemblyName.Name, assemblyName.Version.ToString());
            
            this.pluginStartedCounter = meter.CreateCounter<long>("valrilin.plugin.started", null, "Plugin started events");
            this.generalSuccessCounter = meter.CreateCounter<long>("valrilin.plugin.operations.success", null, "Successful operations");
            this.generalFailsCounter = meter.CreateCounter<long>("valrilin.plugin.operations.failed", null, "Failed operations");
        }

        /// <summary>
        /// Per-operation counters keyed by full instrument name, so repeated StartOperation calls
        /// for the same name reuse one instrument instead of creating another on the meter.
        /// </summary>
        private readonly Dictionary<string, Counter<long>> additionalCounters = new Dictionary<string, Counter<long>>();

        /// <summary>
        /// Disposing the providers shuts down their readers and exporters. The HttpClient is not
        /// disposed here, because it is only lent to the exporters.
        /// </summary>
        public void Dispose()
        {
            meter.Dispose();
            meterProvider?.Dispose();
            tracerProvider?.Dispose();
        }

        public void Initialize(ValrilinSettings settings)
        {
            this.configuration = TelemetryConfiguration.CreateFrom(settings);

            // Host restaurant and terminal identity become resource attributes, so every exported
            // metric and span can be traced back to one terminal.
            var host = PluginContext.Operations.GetHostRestaurant();

            int? crmId = host.CrmId;
            var departmentId = host.DepartmentId;
            var terminalId = PluginContext.Operations.GetHostTerminal().Id;
            
            // The OTLP exporter reads Headers as comma-separated key=value pairs, so a token abc
            // gives Authorization=Bearer abc. No header is set when the token is null or empty.
            var authHeader = string.IsNullOrEmpty(this.configuration.AuthToken)
                ? null 
                : $"Authorization=Bearer {this.configuration.AuthToken}";

            // crm.id falls back to 0 when the host has no CRM id, while department and terminal
            // ids are sent as strings.
            ResourceBuilder resourceBuilder = 
                ResourceBuilder.CreateDefault()
                    .AddService(
                        serviceName: configuration.ServiceName, 
                        serviceVersion: configuration.ServiceVersion
                    ).AddAttributes(new Dictionary<string, object>
                    {
                        // add extra attributes to resource:
                        ["data_stream.namespace"] = "valrilin",
                        ["iiko.front.version"] = PluginContext.Integration.GetApplicationVersion(),
                        ["plugin.version"] = configuration.ServiceVersion,
                        ["crm.id"] = crmId ?? 0,
                        ["department.id"] = departmentId.ToString(),
                        ["terminal.id"] = terminalId.ToString()
                    });

            if (this.configuration.CollectMetrics)
            {
                // AddMeter must name the same meter the counters were created on, or their
                // measurements are not collected.
                this.meterProvider = Sdk
                    .CreateMeterProviderBuilder()
                    .AddMeter(meter.Name)
                    .SetResourceBuilder(resourceBuilder)
                    .AddOtlpExporter((exporterOptions, readerOptions) =>
                    {
                        if (authHeader != null) 
                            exporterOptions.Headers = authHeader;
                        
                        exporterOptions.Endpoint = new System.Uri(this.configuration.MetricsEndpoint);
                        exporterOptions.Protocol = OtlpExportProtocol.HttpProtobuf;
                        // Both exporters send through the injected HttpClient instead of one
                        // created by the exporter.
                        exporterOptions.HttpClientFactory = () => httpClient;

                        // With delta temporality, each export carries only the increase since the
                        // previous export, not a running total.
                        readerOptions.TemporalityPreference = MetricReaderTemporalityPreference.Delta;
                        // ExportInterval is always at least one minute, so for example 5 minutes
                        // gives 300000 ms.
                        readerOptions.PeriodicExportingMetricReaderOptions.ExportIntervalMilliseconds = 
                            (int)this.configuration.ExportInterval.TotalMilliseconds;   // export interval
                    })
                    .Build();
            }

            if (this.configuration.CollectTraces)
            {
                // AddSource uses the meter name because the tracer below is obtained under that
                // same name; a mismatch would leave its spans unlistened and unexported.
                // AlwaysOnSampler keeps every span.
                this.tracerProvider = Sdk
                    .CreateTracerProviderBuilder()
                    .AddSource(meter.Name)
                    .SetResourceBuilder(resourceBuilder)
                    .SetSampler(new AlwaysOnSampler())
                    .AddOtlpExporter(options =>
                        {
                            if (authHeader != null)
                                options.Headers = authHeader;
                            
                            options.Endpoint = new System.Uri(this.configuration.TracesEndpoint);
                            options.Protocol = OtlpExportProtocol.HttpProtobuf;
                            options.HttpClientFactory = () => httpClient;
                        }
                    )
                    .Build();

                this.tracer = this.tracerProvider.GetTracer(meter.Name, meter.Version);
            }
        }

        public void TrackPluginStarted()
        {
            if (CollectMetrics)
                pluginStartedCounter.Add(1);

            if (CollectTraces)
            {
                // The using declaration ends the span as soon as the block closes, so
                // plugin.started is a marker span with almost no duration.
                using var span = tracer.StartActiveSpan("plugin.started", SpanKind.Internal);
            }
        }

        public ITelemetryOperation StartOperation(string name)
        {
            // Parts are added only for enabled signals, so with both signals off the array is
            // empty.
            var operations = new List<ITelemetryOperation>();

            if (CollectMetrics)
            {
                var successCounter = GetOrCreateCounter(GenerateSuccessOperationCounterName(name));
                var failedCounter = GetOrCreateCounter(GenerateFailedOperationCounterName(name));
                
                operations.Add(new MetricsOperation(successCounter, failedCounter));
                // Each operation is counted twice: under its own name and in the general totals.
                operations.Add(new MetricsOperation(generalSuccessCounter, generalFailsCounter));
            }

            if (CollectTraces)
            {
                // The span stays open, and current, until the traces part of the returned
                // operation is disposed.
                var span = tracer.StartActiveSpan("operation.start", SpanKind.Internal);
                
                span.SetAttribute("operation.name", name);
                
                operations.Add(new TracesOperation(span));
            }

            return new ComplexTelemetryOperation(log, operations.ToArray());
        }
        
        /// <summary>
        /// Names are lowercased, so CloseOrder becomes valrilin.plugin.closeorder.success and
        /// valrilin.plugin.closeorder.failed.
        /// </summary>
        private static string GenerateSuccessOperationCounterName(string operationName)
            => $"valrilin.plugin.{operationName.ToLower()}.success";

        private static string GenerateFailedOperationCounterName(string operationName)
            => $"valrilin.plugin.{operationName.ToLower()}.failed";

        private Counter<long> GetOrCreateCounter(string counterName)
        {
            if (!additionalCounters.TryGetValue(counterName, out var counter))
            {
                counter = this.meter.CreateCounter<long>(counterName);
                additionalCounters.Add(counterName, counter);
            }

            return counter;
        }
    }
}
