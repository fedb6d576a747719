// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.Lines;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IBuildItemEvent : IAggregateRoot, IBusinessEventBase
    {
        bool DateOccurredIs13Period { get; set; }
        IList<IBuildItemEventLine> Lines { get; }
    }
}
