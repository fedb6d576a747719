// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class TaxCodeListContainer : ITaxCodeListContainer
    {
        public IList<ITaxCodeSummary> TaxCodes { get; set; } = new List<ITaxCodeSummary>();
    }
}
