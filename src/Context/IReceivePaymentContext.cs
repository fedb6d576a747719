/*
 * Extends the IReceivePaymentContainer business context with a settable saved id and event id, a
 * read-only list of sale-event ids to print plus a method to clear it, and reversal and per-card
 * new-container loaders.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;


namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IReceivePaymentContext : IUIContainerBusinessContext<IReceivePaymentContainer>
    {
        void ClearListofSaleEventToPrintId();

        string SavedReceivePaymentEventId { get; set; }

        int? SavedReceivePaymentId { get; set; }

        IEnumerable<int> ListOfSaleEventToPrint { get; }

        IReceivePaymentContainer GetReversalContainerObject(int id);

        IReceivePaymentContainer GetNewContainerObjectForCard(int cardId);
    }
}
