// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface INonFinancialInventoryEventLine : IBusinessObject
    {
        int? ItemId { get; set; }
        int? JobId { get; set; }
        int? LocationId { get; set; }
        decimal UnitCount { get; set; }
        void Reverse();
    }
}
