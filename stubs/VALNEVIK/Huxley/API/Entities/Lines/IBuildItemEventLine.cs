// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface IBuildItemEventLine : IBusinessObject
    {
        int? AccountId { get; set; }
        string Description { get; set; }
        int? ItemId { get; set; }
        int? JobId { get; set; }
        int? LocationId { get; set; }
        decimal TotalAmount { get; set; }
        decimal UnitAmount { get; set; }
        decimal UnitCount { get; set; }
    }
}
