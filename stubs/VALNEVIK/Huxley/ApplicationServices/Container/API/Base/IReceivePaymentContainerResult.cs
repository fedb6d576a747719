// Business-layer stand-in.
using System.Collections.Generic;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API.Base
{
    /// <summary>
    /// What a receive payment save hands back: the sales to print and the saved payment.
    /// </summary>
    public interface IReceivePaymentContainerResult
    {
        IEnumerable<int> ListOfSaleEventToPrint { get; }

        int? SavedReceivePaymentId { get; }

        string SavedReceivePaymentEventId { get; }
    }
}
