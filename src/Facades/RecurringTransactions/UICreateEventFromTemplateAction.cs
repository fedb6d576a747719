/*
 * Intermediate generic layer for actions that create events from templates: it repeats the
 * constraints of UICreateFromTemplateAction and adds no members, so every property and the
 * validator come from that base.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreateEventFromTemplateAction<TICreateEventFromTemplateAction, TICreateFromTemplateActionService> :
                    UICreateFromTemplateAction<TICreateEventFromTemplateAction, TICreateFromTemplateActionService>
        where TICreateEventFromTemplateAction : class, ICreateFromTemplateAction
        where TICreateFromTemplateActionService : class, IActionServiceBase<TICreateEventFromTemplateAction>
    {
        /// <summary>
        /// This is the only constructor here, so each subclass's base(null) resolves to it.
        /// </summary>
        public UICreateEventFromTemplateAction(TICreateEventFromTemplateAction bo)
            : base(bo)
        {
        }
    }
}
