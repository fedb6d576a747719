// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.ApplicationServices.Banking.Helpers
{
    public interface ISaleHelperObject
    {
        int? CardId { get; set; }

        int? CategoryId { get; set; }

        DateTime DateOccurred { get; set; }

        int EventAccountId { get; set; }

        decimal EventAmount { get; set; }

        string EventId { get; set; }

        int? JobId { get; set; }

        int LineAccountId { get; set; }

        string Memo { get; set; }

        int? TaxCodeId { get; set; }
    }
}
