/*
 * Binds the shared create-from-template facade to the purchase quote action and its service;
 * validation uses ICreatePurchaseQuoteFromTemplateActionService.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreatePurchaseQuoteFromTemplateAction : UICreateEventFromTemplateAction<ICreatePurchaseQuoteFromTemplateAction, ICreatePurchaseQuoteFromTemplateActionService>
    {
        /// <summary>
        /// Hands null up the constructor chain as the wrapped action.
        /// </summary>
        public UICreatePurchaseQuoteFromTemplateAction()
            : base(null)
        {
        }

        public UICreatePurchaseQuoteFromTemplateAction(ICreatePurchaseQuoteFromTemplateAction action)
            : base(action)
        {
        }
    }
}
