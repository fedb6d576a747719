// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface ILinkExistingBillContainer : IObjectContainer
    {
        IEnumerable<IPurchaseEvent> PurchaseEvents { get; set; }
    }
}
