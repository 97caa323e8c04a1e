/*
 * Adapts one OpenTelemetry span to the operation interface: each status call adds an event and
 * sets the span status, and Dispose ends the span. Status must therefore be set before disposal
 * for it to be exported.
 */
using System;
using OpenTelemetry.Trace;

namespace Resto.Front.Api.TJValrilinPlugin.Services.Telemetry
{
    internal sealed class TracesOperation : ITelemetryOperation
    {
        private readonly TelemetrySpan span;

        public TracesOperation(TelemetrySpan span)
        {
            this.span = span;
        }

        public void Dispose()
        {
            span.Dispose();
        }

        public void SetSuccessStatus()
        {
            span.AddEvent("operation.success");
            span.SetStatus(Status.Ok);
        }

        public void SetFailedStatus(Exception exception)
        {
            span.AddEvent("operation.failed");
            // StackTrace is null for an exception that was never thrown.
            span.SetAttribute("error.message", exception.Message);
            span.SetAttribute("error.stackTrace", exception.StackTrace);
            span.SetStatus(Status.Error);
        }
    }
}
