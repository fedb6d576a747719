// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Entities.MPS.ImportAssist
{
    /// <summary>
    /// A payment on a payment statement: the invoice it pays, how and how much, and why it was not
    /// processed when it was not.
    /// </summary>
    public interface IPaymentStatementLine
    {
        DateTime PaymentAdjustmentDate { get; }

        string InvoiceNumber { get; }

        string ProviderType { get; }

        string PaymentMethod { get; }

        string PaymentDescriptionType { get; }

        decimal Amount { get; }

        string NotProcessedReason { get; set; }
    }
}
