// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.Lines;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IInventoryAdjustmentEvent : IAggregateRoot, IBusinessEventBase
    {
        bool DateOccurredIs13Period { get; set; }
        IList<IInventoryAdjustmentEventLine> Lines { get; }
    }
}
