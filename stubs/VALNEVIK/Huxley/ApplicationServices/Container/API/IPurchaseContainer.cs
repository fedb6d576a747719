// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPurchaseContainer : IObjectContainer
    {
        ICard SelectedSupplier { get; set; }

        IEnumerable<IBusinessObject> OrderAndQuoteSummaries { get; set; }
    }
}
