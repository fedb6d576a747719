/*
 * Binds the prompt-user facade base to the purchase prompt action and its service, which supplies
 * the validator.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPromptUserToCreatePurchaseEventFromTemplateAction :
        UIPromptUserToCreateEventFromTemplateAction<IPromptUserToCreatePurchaseEventFromTemplateAction, IPromptUserToCreatePurchaseEventFromTemplateActionService>
    {
        /// <summary>
        /// Passes null up the chain as the wrapped action.
        /// </summary>
        public UIPromptUserToCreatePurchaseEventFromTemplateAction()
            : base(null)
        {
        }

        public UIPromptUserToCreatePurchaseEventFromTemplateAction(IPromptUserToCreatePurchaseEventFromTemplateAction action)
            : base(action)
        {
        }
    }
}
