// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IItemAutoBuild : IAggregateRoot
    {
        int BuiltInventoriedItemId { get; }
        IEnumerable<IItemAutoBuildLine> ItemAutoBuildLine { get; }
        double QuantityBuilt { get; set; }
    }
}
