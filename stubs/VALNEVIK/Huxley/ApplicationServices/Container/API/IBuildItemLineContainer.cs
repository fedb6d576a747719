// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IBuildItemLineContainer : IObjectContainer
    {
        IItemLookup ItemLookup { get; }
        ILocationLookup DefaultSellLocation { get; }
        ILocationLookup DefaultReceiveLocation { get; }
        int? InventoryAccountId { get; }
        decimal OnHand { get; }
        decimal CurrentValue { get; }
    }
}
