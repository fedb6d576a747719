/*
 * Binds the shared create-from-template facade to the purchase order action and its service;
 * validation uses ICreatePurchaseOrderFromTemplateActionService.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreatePurchaseOrderFromTemplateAction : UICreateEventFromTemplateAction<ICreatePurchaseOrderFromTemplateAction, ICreatePurchaseOrderFromTemplateActionService>
    {
        /// <summary>
        /// Hands null up the constructor chain as the wrapped action.
        /// </summary>
        public UICreatePurchaseOrderFromTemplateAction()
            : base(null)
        {
        }

        public UICreatePurchaseOrderFromTemplateAction(ICreatePurchaseOrderFromTemplateAction action)
            : base(action)
        {
        }
    }
}
