// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// The rows of the sales register.
    /// </summary>
    public interface ISalesRegisterContainer : IObjectContainer
    {
        IList<ISaleRegisterSummary> SaleRegisterSummaries { get; }
    }
}
