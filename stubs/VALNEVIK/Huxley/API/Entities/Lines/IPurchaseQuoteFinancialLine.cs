// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface IPurchaseQuoteFinancialLine : IPurchaseQuoteLineBase, IFinancialLineBase
    {
        int? AccountId { get; set; }
        IMutableAmount Amount { get; set; }
        decimal? AmountForeign { get; set; }
        int? JobId { get; set; }
        ITaxTransaction TaxTransaction { get; set; }
    }
}
