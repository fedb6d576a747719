// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPurchaseRegisterContainer : IObjectContainer
    {
        IEnumerable<IPurchaseRegisterSummary> PurchaseRegisterSummaries { get; set; }
    }
}
