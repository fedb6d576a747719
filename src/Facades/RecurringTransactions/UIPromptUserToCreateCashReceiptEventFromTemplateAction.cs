/*
 * Binds the prompt-user facade base to the cash receipt prompt action and its service, so
 * validation uses IPromptUserToCreateCashReceiptEventFromTemplateActionService.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPromptUserToCreateCashReceiptEventFromTemplateAction :
        UIPromptUserToCreateEventFromTemplateAction<IPromptUserToCreateCashReceiptEventFromTemplateAction, IPromptUserToCreateCashReceiptEventFromTemplateActionService>
    {
        /// <summary>
        /// Passes null up the chain as the wrapped action.
        /// </summary>
        public UIPromptUserToCreateCashReceiptEventFromTemplateAction()
            : base(null)
        {
        }

        public UIPromptUserToCreateCashReceiptEventFromTemplateAction(IPromptUserToCreateCashReceiptEventFromTemplateAction action)
            : base(action)
        {
        }
    }
}
