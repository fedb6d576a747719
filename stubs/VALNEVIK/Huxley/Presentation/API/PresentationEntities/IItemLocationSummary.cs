// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IItemLocationSummary
    {
        int Id { get; }
        string LocationId { get; }
        string LocationName { get; }
        double Quantity { get; }
    }
}
