// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IMoveItemSummary
    {
        int ItemId { get; }
        string ItemNumber { get; set; }
        string ItemName { get; set; }
        double OnHand { get; set; }
        IList<IMoveItemLocation> LocationList { get; }
    }
}
