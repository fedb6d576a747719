/*
 * Binds the prompt-user facade base to the general accounting prompt action and its service, which
 * supplies the validator.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPromptUserToCreateGeneralAccountingEventFromTemplateAction :
        UIPromptUserToCreateEventFromTemplateAction<IPromptUserToCreateGeneralAccountingEventFromTemplateAction, IPromptUserToCreateGeneralAccountingEventFromTemplateActionService>
    {
        /// <summary>
        /// Passes null up the chain as the wrapped action.
        /// </summary>
        public UIPromptUserToCreateGeneralAccountingEventFromTemplateAction()
            : base(null)
        {
        }

        public UIPromptUserToCreateGeneralAccountingEventFromTemplateAction(IPromptUserToCreateGeneralAccountingEventFromTemplateAction action)
            : base(action)
        {
        }
    }
}
