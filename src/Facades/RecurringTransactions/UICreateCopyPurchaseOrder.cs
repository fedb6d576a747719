/*
 * Create-copy facade for purchase order templates, with a card lookup and a purchase order
 * template facade.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreateCopyPurchaseOrder : UICreateCopyWithCard<IPurchaseOrderTemplate, IPurchaseOrderTemplateService, UIPurchaseOrderTemplate>
    {}
}
