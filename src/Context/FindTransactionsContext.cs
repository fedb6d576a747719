using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.EventSummaries;
using VALNEVIK.Huxley.UI.Model.Facades.Events;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    ///     Context class to find transactions
    /// </summary>
    public class FindTransactionsContext :
       UIContextContainer<IFindTransactionsContainer, IFindTransactionsContainerService>, IFindTransactionsContext
    {
        /// <summary>
        ///     initialise context
        /// </summary>
        /// <param name="cf"></param>
        public FindTransactionsContext(IUICompanyFile cf) : base(
            cf
        )
        {
        }
    }
}
