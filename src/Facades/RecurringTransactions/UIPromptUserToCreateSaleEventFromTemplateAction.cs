/*
 * Binds the prompt-user facade base to the sale prompt action and its service, which supplies the
 * validator.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPromptUserToCreateSaleEventFromTemplateAction :
        UIPromptUserToCreateEventFromTemplateAction<IPromptUserToCreateSaleEventFromTemplateAction, IPromptUserToCreateSaleEventFromTemplateActionService>
    {
        /// <summary>
        /// Passes null up the chain as the wrapped action.
        /// </summary>
        public UIPromptUserToCreateSaleEventFromTemplateAction()
            : base(null)
        {
        }

        public UIPromptUserToCreateSaleEventFromTemplateAction(IPromptUserToCreateSaleEventFromTemplateAction bo) : base(bo)
        {
        }
    }
}
