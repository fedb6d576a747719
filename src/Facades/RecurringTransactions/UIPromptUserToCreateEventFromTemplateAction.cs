/*
 * Generic base for the prompt-user variants of create-from-template actions: it adds no members to
 * UICreateFromTemplateAction, so the same pass-through properties and service-created validator
 * apply, and subclasses only choose the interface and service types.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UIPromptUserToCreateEventFromTemplateAction<TIPromptUserToCreateEventFromTemplateAction, TICreateFromTemplateActionService> :
                    UICreateFromTemplateAction<TIPromptUserToCreateEventFromTemplateAction, TICreateFromTemplateActionService>
        where TIPromptUserToCreateEventFromTemplateAction : class, ICreateFromTemplateAction
        where TICreateFromTemplateActionService : class, IActionServiceBase<TIPromptUserToCreateEventFromTemplateAction>
    {
        /// <summary>
        /// Passes null as the wrapped business object up to UICreateFromTemplateAction.
        /// </summary>
        public UIPromptUserToCreateEventFromTemplateAction():base(null) {}
        public UIPromptUserToCreateEventFromTemplateAction(TIPromptUserToCreateEventFromTemplateAction bo) : base(bo) { }
    }
}
