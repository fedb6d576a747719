/*
 * Gives the UI a card list container with its matching service through the generic container base.
 * It adds one call that fetches counts keyed by card identifier.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class CardListContext : UIContextContainer<ICardListContainer, ICardListContainerService>, ICardListContext
    {
        public CardListContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }
       
        /// <summary>
        /// Passes the identifier list to the container service and returns the service's dictionary
        /// unchanged, with no caching or filtering here.
        /// </summary>
        public Dictionary<string, int> GetCount(List<string> cardUids)
        {
            return ContainerService.GetCount(cardUids);
        }
    }
}
