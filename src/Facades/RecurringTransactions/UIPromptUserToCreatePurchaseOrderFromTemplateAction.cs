/*
 * Binds the prompt-user facade base to the purchase order prompt action and its service, which
 * supplies the validator.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPromptUserToCreatePurchaseOrderFromTemplateAction :
        UIPromptUserToCreateEventFromTemplateAction<IPromptUserToCreatePurchaseOrderFromTemplateAction, IPromptUserToCreatePurchaseOrderFromTemplateActionService>
    {
        /// <summary>
        /// Passes null up the chain as the wrapped action.
        /// </summary>
        public UIPromptUserToCreatePurchaseOrderFromTemplateAction()
            : base(null)
        {
        }

        public UIPromptUserToCreatePurchaseOrderFromTemplateAction(IPromptUserToCreatePurchaseOrderFromTemplateAction action)
            : base(action)
        {
        }
    }
}
