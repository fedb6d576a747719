/*
 * Create-copy facade for cash receipt templates, with a card lookup and a cash receipt template
 * facade.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UICreateCopyCashReceipt
        : UICreateCopyWithCard<ICashReceiptEventTemplate, ICashReceiptEventTemplateService, UICashReceiptEventTemplate>
    { }
}
