using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    ///     Context class for recurring transactions
    /// </summary>
    public class RecurringTransactionsContext :
        UIContextContainer<IRecurringTransactionsContainer, IRecurringTransactionsContainerService>
    {
        /// <summary>
        ///     initialise context
        /// </summary>
        /// <param name="companyFile"></param>
        public RecurringTransactionsContext(IUICompanyFile companyFile) :
            base(
                companyFile
            )
        {
        }
    }
}
