using System;

namespace Resto.Front.Api.TJValrilinPlugin.Services.Telemetry
{
    /// <summary>
    /// One tracked operation: the caller sets its outcome once, then disposes it.
    /// </summary>
    internal interface ITelemetryOperation : IDisposable
    {
        void SetSuccessStatus();

        void SetFailedStatus(Exception exception);
    }
}
