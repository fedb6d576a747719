/*
 * Binds the shared create-from-template facade to the sale order action and its service;
 * validation uses ICreateSaleOrderFromTemplateActionService.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreateSaleOrderFromTemplateAction : UICreateEventFromTemplateAction<ICreateSaleOrderFromTemplateAction, ICreateSaleOrderFromTemplateActionService>
    {
        /// <summary>
        /// Hands null up the constructor chain as the wrapped action.
        /// </summary>
        public UICreateSaleOrderFromTemplateAction()
            : base(null)
        {
        }

        public UICreateSaleOrderFromTemplateAction(ICreateSaleOrderFromTemplateAction bo) : base(bo)
        {
        }
    }
}
