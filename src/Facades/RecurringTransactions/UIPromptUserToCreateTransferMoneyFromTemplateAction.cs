/*
 * Binds the prompt-user facade base to the transfer money prompt action and its service; the
 * transfer money schedule uses this class as its prompt facade type.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPromptUserToCreateTransferMoneyFromTemplateAction :
        UIPromptUserToCreateEventFromTemplateAction<IPromptUserToCreateTransferMoneyFromTemplateAction, IPromptUserToCreateTransferMoneyFromTemplateActionService>
    {
        /// <summary>
        /// Passes null up the chain as the wrapped action.
        /// </summary>
        public UIPromptUserToCreateTransferMoneyFromTemplateAction()
            : base(null)
        {
        }

        public UIPromptUserToCreateTransferMoneyFromTemplateAction(IPromptUserToCreateTransferMoneyFromTemplateAction action)
            : base(action)
        {
        }
    }
}
