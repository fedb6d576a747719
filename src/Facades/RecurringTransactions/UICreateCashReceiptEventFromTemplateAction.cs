/*
 * Binds the shared create-from-template facade to the cash receipt action and its service; the
 * validator comes from ICreateCashReceiptEventFromTemplateActionService.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreateCashReceiptEventFromTemplateAction :
        UICreateEventFromTemplateAction<ICreateCashReceiptEventFromTemplateAction, ICreateCashReceiptEventFromTemplateActionService>
    {
        /// <summary>
        /// Passes null through UICreateEventFromTemplateAction as the wrapped business object.
        /// </summary>
        public UICreateCashReceiptEventFromTemplateAction()
            : base(null)
        {
        }

        public UICreateCashReceiptEventFromTemplateAction(ICreateCashReceiptEventFromTemplateAction action)
            : base(action)
        {
        }
    }
}
