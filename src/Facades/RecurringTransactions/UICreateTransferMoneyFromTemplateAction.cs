/*
 * Binds the shared create-from-template facade to the transfer money action and its service;
 * UIRecurringTransactionScheduleTransferMoney uses this class as its create facade type.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreateTransferMoneyFromTemplateAction : UICreateEventFromTemplateAction<
        ICreateTransferMoneyFromTemplateAction, ICreateTransferMoneyFromTemplateActionService>
    {
        /// <summary>
        /// Hands null up the constructor chain as the wrapped action.
        /// </summary>
        public UICreateTransferMoneyFromTemplateAction()
            : base(null)
        {
        }

        public UICreateTransferMoneyFromTemplateAction(ICreateTransferMoneyFromTemplateAction action)
            : base(action)
        {
        }
    }
}
