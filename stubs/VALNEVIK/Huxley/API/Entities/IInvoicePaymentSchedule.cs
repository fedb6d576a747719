// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IInvoicePaymentSchedule : IAggregateRoot
    {
        string Description { get; set; }
        DateTime? DueDate { get; set; }
        int InstallmentNumber { get; set; }
        decimal ReceivableAmount { get; set; }
        InvoicePaymentScheduleType Type { get; set; }
    }
}
