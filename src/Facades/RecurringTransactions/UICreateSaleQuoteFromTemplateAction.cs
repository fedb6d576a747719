/*
 * Binds the shared create-from-template facade to the sale quote action and its service;
 * validation uses ICreateSaleQuoteFromTemplateActionService.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreateSaleQuoteFromTemplateAction : UICreateEventFromTemplateAction<ICreateSaleQuoteFromTemplateAction, ICreateSaleQuoteFromTemplateActionService>
    {
        /// <summary>
        /// Hands null up the constructor chain as the wrapped action.
        /// </summary>
        public UICreateSaleQuoteFromTemplateAction()
            : base(null)
        {
        }

        public UICreateSaleQuoteFromTemplateAction(ICreateSaleQuoteFromTemplateAction bo)
            : base(bo)
        {
        }
    }
}
