/*
 * Binds the shared create-from-template facade to the general accounting action and its service,
 * so validation uses ICreateGeneralAccountingEventFromTemplateActionService.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreateGeneralAccountingEventFromTemplateAction : UICreateEventFromTemplateAction<ICreateGeneralAccountingEventFromTemplateAction, ICreateGeneralAccountingEventFromTemplateActionService>
    {
        /// <summary>
        /// Passes null up the chain as the wrapped action.
        /// </summary>
        public UICreateGeneralAccountingEventFromTemplateAction()
            : base(null)
        {
        }

        public UICreateGeneralAccountingEventFromTemplateAction(ICreateGeneralAccountingEventFromTemplateAction action)
            : base(action)
        {
        }
    }
}
