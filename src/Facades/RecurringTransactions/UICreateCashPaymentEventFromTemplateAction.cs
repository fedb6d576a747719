/*
 * Binds the shared create-from-template facade to the cash payment action and its service, so the
 * validator for this facade is created as ICreateCashPaymentEventFromTemplateActionService.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreateCashPaymentEventFromTemplateAction : UICreateEventFromTemplateAction<ICreateCashPaymentEventFromTemplateAction, ICreateCashPaymentEventFromTemplateActionService>
    {
        /// <summary>
        /// Hands null up the constructor chain as the wrapped action.
        /// </summary>
        public UICreateCashPaymentEventFromTemplateAction():base(null)
        {
        }

        public UICreateCashPaymentEventFromTemplateAction(ICreateCashPaymentEventFromTemplateAction action) : base(action)
        {
        }
    }
}
