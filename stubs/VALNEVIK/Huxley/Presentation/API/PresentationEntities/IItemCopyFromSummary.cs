// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IItemCopyFromSummary
    {
        int Id { get; }
        string ItemNumber { get; }
        string Name { get; }
        double OnHand { get; }
    }
}
