/*
 * Binds the prompt-user facade base to the cash payment prompt action and its service, which
 * supplies the validator.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPromptUserToCreateCashPaymentEventFromTemplateAction :
        UIPromptUserToCreateEventFromTemplateAction<IPromptUserToCreateCashPaymentEventFromTemplateAction, IPromptUserToCreateCashPaymentEventFromTemplateActionService>
    {
        /// <summary>
        /// Passes null up the chain as the wrapped action.
        /// </summary>
        public UIPromptUserToCreateCashPaymentEventFromTemplateAction():base(null) {}

        public UIPromptUserToCreateCashPaymentEventFromTemplateAction(IPromptUserToCreateCashPaymentEventFromTemplateAction action) : base(action)
        {
        }
    }
}
