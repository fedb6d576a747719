/*
 * Binds the shared create-from-template facade to the purchase action and its service; the
 * validator is an ICreatePurchaseEventFromTemplateActionService.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreatePurchaseEventFromTemplateAction : UICreateEventFromTemplateAction<ICreatePurchaseEventFromTemplateAction, ICreatePurchaseEventFromTemplateActionService>
    {
        /// <summary>
        /// Hands null up the constructor chain as the wrapped action.
        /// </summary>
        public UICreatePurchaseEventFromTemplateAction()
            : base(null)
        {
        }

        public UICreatePurchaseEventFromTemplateAction(ICreatePurchaseEventFromTemplateAction action)
            : base(action)
        {
        }
    }
}
