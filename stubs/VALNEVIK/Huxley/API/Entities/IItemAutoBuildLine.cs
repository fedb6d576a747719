// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IItemAutoBuildLine : IAggregateRoot
    {
        int BuiltItemId { get; set; }
        int ComponentInventoriedItemId { get; set; }
        double ComponentQuantity { get; set; }
    }
}
