// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ITaxTransactionComponent : IAggregateRoot
    {
        IMutableAmount Amount { get; set; }
        double Rate { get; }
        IMutableAmount TaxBasisAmount { get; set; }
        int TaxCodeId { get; set; }
        int AccountId { get; set; }
    }
}
