// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// A supplier picked on a purchase, with its open orders and quotes.
    /// </summary>
    public interface IPurchasesCardInfo
    {
        ICard SelectedCard { get; }

        IEnumerable<IBusinessObject> OrderAndQuoteSummaries { get; }
    }
}
