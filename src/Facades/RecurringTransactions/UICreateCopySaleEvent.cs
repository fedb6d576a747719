/*
 * Create-copy facade for sale event templates, with a card lookup and a sale event template
 * facade.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UICreateCopySaleEvent : UICreateCopyWithCard<ISaleEventTemplate, ISaleEventTemplateService, UISaleEventTemplate>
    { }
}
