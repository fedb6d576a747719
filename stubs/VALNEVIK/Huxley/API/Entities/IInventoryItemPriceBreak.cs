// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IInventoryItemPriceBreak : IBusinessObject
    {
        double Quantity { get; set; }
        decimal LevelA { get; set; }
        decimal LevelB { get; set; }
        decimal LevelC { get; set; }
        decimal LevelD { get; set; }
        decimal LevelE { get; set; }
        decimal LevelF { get; set; }
    }
}
