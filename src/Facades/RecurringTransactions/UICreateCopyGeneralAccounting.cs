/*
 * Create-copy facade for general accounting templates. It has no card or template facade, only
 * schedule handling.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public class UICreateCopyGeneralAccounting : UICreateCopyBase<IGeneralAccountingEventTemplate, IGeneralAccountingEventTemplateService>
    { }
}
