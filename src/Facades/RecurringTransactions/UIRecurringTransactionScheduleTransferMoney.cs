/*
 * Fixes the recurring schedule base for money transfers by naming six types: the create and
 * prompt-user action interfaces, their services, and the matching UI facades. It declares no
 * members or constructors of its own, so all behaviour comes from
 * UIRecurringTransactionScheduleBase.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIRecurringTransactionScheduleTransferMoney :
        UIRecurringTransactionScheduleBase<ICreateTransferMoneyFromTemplateAction, ICreateTransferMoneyFromTemplateActionService,
                                            IPromptUserToCreateTransferMoneyFromTemplateAction, IPromptUserToCreateTransferMoneyFromTemplateActionService,
                                            UICreateTransferMoneyFromTemplateAction, UIPromptUserToCreateTransferMoneyFromTemplateAction>
    {
    }
}
