// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IMoveItemLocation
    {
        int LocationRecordId { get; }
        string LocationId { get; }
        decimal? LocationQuantity { get; set; }
        decimal LocationQuantityInDB { get; }
    }
}
