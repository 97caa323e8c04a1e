/*
 * Bundles the parts of one operation (metrics and span) behind a single operation: each part is
 * told the outcome and disposed in turn. A part that throws is logged as a warning and the others
 * still run, so no telemetry fault reaches the caller.
 */
using System;

namespace Resto.Front.Api.TJValrilinPlugin.Services.Telemetry
{
    internal sealed class ComplexTelemetryOperation : ITelemetryOperation
    {
        private readonly ILog log;
        private readonly ITelemetryOperation[] operations;

        public ComplexTelemetryOperation(ILog log, ITelemetryOperation[] operations)
        {
            this.log = log;
            this.operations = operations;
        }

        public void Dispose()
        {
            ForEach(operation => operation.Dispose(), nameof(Dispose));
        }

        public void SetSuccessStatus()
        {
            ForEach(operation => operation.SetSuccessStatus(), nameof(SetSuccessStatus));
        }

        public void SetFailedStatus(Exception exception)
        {
            ForEach(operation => operation.SetFailedStatus(exception), nameof(SetFailedStatus));
        }

        private void ForEach(Action<ITelemetryOperation> action, string step)
        {
            foreach (var operation in operations)
            {
                try
                {
                    action(operation);
                }
                catch (Exception ex)
                {
                    log.WarnFormat("Telemetry error ({0}): {1}", step, ex.Message);
                }
            }
        }
    }
}
