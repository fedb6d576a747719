// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IItemImage : IAggregateRoot
    {
        int ItemId { get; }
        System.Drawing.Image ItemImage { get; set; }
    }
}
