/*
 * Binds the shared create-from-template facade to the sale action and its service; validation uses
 * ICreateSaleEventFromTemplateActionService.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreateSaleEventFromTemplateAction : UICreateEventFromTemplateAction<ICreateSaleEventFromTemplateAction, ICreateSaleEventFromTemplateActionService>
    {
        /// <summary>
        /// Hands null up the constructor chain as the wrapped action.
        /// </summary>
        public UICreateSaleEventFromTemplateAction()
            : base(null)
        {
        }

        public UICreateSaleEventFromTemplateAction(ICreateSaleEventFromTemplateAction bo) : base(bo)
        {
        }
    }
}
