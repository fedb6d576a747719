// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ITaxTransaction : IAggregateRoot
    {
        IEnumerable<ITaxTransactionComponent> Component { get; set; }
        DateTime Date { get; set; }
        IAmount EffectiveTaxAmount { get; }
        decimal EffectiveTaxAmountForeign { get; }
        bool IsCollected { get; }
        int? TaxCodeId { get; set; }
    }
}
