/*
 * Create-copy facade for cash payment templates, with a card lookup and a cash payment template
 * facade.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreateCopyCashPayment : UICreateCopyWithCard<ICashPaymentEventTemplate, ICashPaymentEventTemplateService, UICashPaymentEventTemplate>
    { }
}
