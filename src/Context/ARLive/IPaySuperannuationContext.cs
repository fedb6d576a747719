/*
 * Defines the superannuation payment context on top of the generic container business context. It
 * gives access to the current batch payment, new and reversal containers, an editability check on
 * an event, a journal recap and payment authorisation.
 */
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Builders.PayrollAU;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Events.Payroll;
using VALNEVIK.Huxley.API.MSuper;
using VALNEVIK.Huxley.API.Repositories;
using VALNEVIK.Huxley.API.Repositories.PayrollAU;

using VALNEVIK.Huxley.API.Security;
using VALNEVIK.Huxley.API.Services.Payroll;
using VALNEVIK.Huxley.API.Services.Security;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Core;

using VALNEVIK.Huxley.UI.Model.Payroll;

namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public interface IPaySuperannuationContext : IUIContainerBusinessContext<IPaySuperannuationContainer>
    {
        ISuperBatchPayment BatchPayment { get; }

        /// <summary>
        /// Builds a reversal container for the given id, whereas GetNewContainerObject takes no id.
        /// </summary>
        IPaySuperannuationContainer GetReversalContainerObjectById(int id);
        IPaySuperannuationContainer GetNewContainerObject();
        bool IsFinanciallyEditable(IPaySuperannuationEvent businessObject);
        IJournalTransaction RecapJournalTransaction(IPaySuperannuationContainer container);
        void AuthorisePayment();
        /// <summary>
        /// Returns nothing, so any result can only come back through the container argument or
        /// through the context's own state.
        /// </summary>
        void GetBatchValidationError(IGetBatchValidationContainer containerToFetchValidation);
    }
}
