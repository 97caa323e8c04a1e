using System;

namespace Resto.Front.Api.TJValrilinPlugin.Services.Telemetry
{
    /// <summary>
    /// Telemetry as the cash register sees it; no call lets a telemetry fault reach the caller.
    /// </summary>
    internal interface ITelemetryService : IDisposable
    {
        void Initialize(ValrilinSettings settings);

        void TrackPluginStarted();

        ITelemetryOperation StartOperation(string name = "");
    }
}
