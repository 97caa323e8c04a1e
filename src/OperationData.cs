/*
 * Record of one cheque operation, kept as JSON in the operation context so a retry can reuse its
 * external ID, status and document numbers.
 */
using System;

namespace Resto.Front.Api.TJValrilinPlugin
{
    internal sealed class OperationData
    {
        public string ExternalId { get; set; }

        public OperationStatus Status { get; set; }

        public Int32? Session { get; set; }

        public Int32? DocumentNumber { get; set; }

        public Int32? SaleNumber { get; set; }

        public string DocumentSign { get; set; }
    }
}
