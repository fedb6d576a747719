// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.IAPI.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class ShippingMethodContainer : IShippingMethodContainer
    {
        public IShippingMethod ShippingMethod { get; set; }
        public IList<IShippingMethodSummary> ShippingMethods { get; set; } = new List<IShippingMethodSummary>();
    }
}
