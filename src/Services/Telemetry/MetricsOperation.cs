/*
 * Counts one operation's outcome: success adds one to the success counter, failure adds one to
 * the failed counter. Disposing has nothing to end.
 */
using System;
using System.Diagnostics.Metrics;

namespace Resto.Front.Api.TJValrilinPlugin.Services.Telemetry
{
    internal sealed class MetricsOperation : ITelemetryOperation
    {
        private readonly Counter<long> successCounter;
        private readonly Counter<long> failedCounter;

        public MetricsOperation(Counter<long> successCounter, Counter<long> failedCounter)
        {
            this.successCounter = successCounter;
            this.failedCounter = failedCounter;
        }

        public void Dispose()
        {
        }

        public void SetSuccessStatus()
        {
            successCounter.Add(1);
        }

        public void SetFailedStatus(Exception exception)
        {
            failedCounter.Add(1);
        }
    }
}
