// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IGeneralAccountingEvent : IAggregateRoot, IBusinessEventBase
    {
        bool DateOccurredIs13Period { get; set; }
        IList<IGeneralAccountingEventLine> Lines { get; }
        Guid? UID { get; }
        Guid? LifecycleUID { get; }
    }
}
