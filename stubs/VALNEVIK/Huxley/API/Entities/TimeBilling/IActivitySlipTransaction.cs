// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.Entities.TimeBilling
{
    public interface IActivitySlipTransaction : IAggregateRoot
    {
        IEnumerable<IActivitySlipTransactionLine> Lines { get; }

        int? CustomerId { get; set; }

        DateTime? ActivitySlipTransactionDate { get; set; }

        string Memo { get; set; }
    }
}
