// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PurchaseRegisterContainer : IPurchaseRegisterContainer
    {
        public IEnumerable<IPurchaseRegisterSummary> PurchaseRegisterSummaries { get; set; }
    }
}
