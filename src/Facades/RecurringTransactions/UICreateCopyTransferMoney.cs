/*
 * Create-copy facade for transfer money templates. It has no card or template facade, only
 * schedule handling.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreateCopyTransferMoney : UICreateCopyBase<ITransferMoneyEventTemplate, ITransferMoneyTemplateService>
    { }
}
