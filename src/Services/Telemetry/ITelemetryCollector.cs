using System;

namespace Resto.Front.Api.TJValrilinPlugin.Services.Telemetry
{
    /// <summary>
    /// Builds the metric and trace pipelines from the settings and records into them.
    /// </summary>
    internal interface ITelemetryCollector : IDisposable
    {
        void Initialize(ValrilinSettings settings);

        void TrackPluginStarted();

        ITelemetryOperation StartOperation(string name);
    }
}
