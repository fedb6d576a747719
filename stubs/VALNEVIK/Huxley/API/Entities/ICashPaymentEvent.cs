// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICashPaymentEvent : IAggregateRoot, IBaseTransferEvent
    {
        Guid UID { get; }
        Guid LifecycleUID { get; }
        IAmount AllocatedAmount { get; }
        IList<IBusinessObject> Lines { get; }
    }
}
