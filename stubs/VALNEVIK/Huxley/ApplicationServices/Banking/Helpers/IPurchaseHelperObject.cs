// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.ApplicationServices.Banking.Helpers
{
    public interface IPurchaseHelperObject
    {
        int? CardId { get; set; }

        int? CategoryId { get; set; }

        DateTime DateOccurred { get; set; }

        int EventAccountId { get; set; }

        decimal EventAmount { get; set; }

        int? JobId { get; set; }

        string Memo { get; set; }

        string PaymentEventId { get; set; }

        int? TaxCodeId { get; set; }
    }
}
