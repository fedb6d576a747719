/*
 * Binds the prompt-user facade base to the sale quote prompt action and its service, which
 * supplies the validator for this facade.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPromptUserToCreateSaleQuoteFromTemplateAction :
        UIPromptUserToCreateEventFromTemplateAction<IPromptUserToCreateSaleQuoteFromTemplateAction, IPromptUserToCreateSaleQuoteFromTemplateActionService>
    {
        /// <summary>
        /// Passes null up the chain as the wrapped action.
        /// </summary>
        public UIPromptUserToCreateSaleQuoteFromTemplateAction()
            : base(null)
        {
        }

        public UIPromptUserToCreateSaleQuoteFromTemplateAction(IPromptUserToCreateSaleQuoteFromTemplateAction bo)
            : base(bo)
        {
        }
    }
}
