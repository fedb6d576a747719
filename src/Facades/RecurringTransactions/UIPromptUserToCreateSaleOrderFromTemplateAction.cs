/*
 * Binds the prompt-user facade base to the sale order prompt action and its service, which
 * supplies the validator.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPromptUserToCreateSaleOrderFromTemplateAction :
        UIPromptUserToCreateEventFromTemplateAction<IPromptUserToCreateSaleOrderFromTemplateAction, IPromptUserToCreateSaleOrderFromTemplateActionService>
    {
        /// <summary>
        /// Passes null up the chain as the wrapped action.
        /// </summary>
        public UIPromptUserToCreateSaleOrderFromTemplateAction()
            : base(null)
        {
        }

        public UIPromptUserToCreateSaleOrderFromTemplateAction(IPromptUserToCreateSaleOrderFromTemplateAction bo) : base(bo)
        {
        }
    }
}
