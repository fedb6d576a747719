/*
 * Binds the prompt-user facade base to the purchase quote prompt action and its service, which
 * supplies the validator.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPromptUserToCreatePurchaseQuoteFromTemplateAction :
        UIPromptUserToCreateEventFromTemplateAction<IPromptUserToCreatePurchaseQuoteFromTemplateAction, IPromptUserToCreatePurchaseQuoteFromTemplateActionService>
    {
        /// <summary>
        /// Passes null up the chain as the wrapped action.
        /// </summary>
        public UIPromptUserToCreatePurchaseQuoteFromTemplateAction()
            : base(null)
        {
        }

        public UIPromptUserToCreatePurchaseQuoteFromTemplateAction(IPromptUserToCreatePurchaseQuoteFromTemplateAction action)
            : base(action)
        {
        }
    }
}
