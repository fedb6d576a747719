/*
 * Create-copy facade for purchase event templates, with a card lookup and a purchase event
 * template facade.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UICreateCopyPurchaseEvent
        : UICreateCopyWithCard<IPurchaseEventTemplate, IPurchaseEventTemplateService, UIPurchaseEventTemplate>
    {}
}
