// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.Lines;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IInventoryMoveEvent : IAggregateRoot
    {
        int? CategoryId { get; set; }
        DateTime TransactionDate { get; set; }
        string Memo { get; set; }
        IList<IInventoryMoveEventLine> Lines { get; }
    }
}
