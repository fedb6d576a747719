// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class SalesRegisterContainer : ISalesRegisterContainer
    {
        public IList<ISaleRegisterSummary> SaleRegisterSummaries { get; set; } = new List<ISaleRegisterSummary>();
    }
}
