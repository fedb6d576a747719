// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PurchaseContainer : IPurchaseContainer
    {
        public ICard SelectedSupplier { get; set; }

        public IEnumerable<IBusinessObject> OrderAndQuoteSummaries { get; set; }
    }
}
