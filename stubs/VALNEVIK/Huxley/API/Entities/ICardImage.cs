// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICardImage : IAggregateRoot
    {
        int CardId { get; }
        System.Drawing.Image Image { get; set; }
    }
}
