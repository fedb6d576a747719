// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class PromptUserToCreateCashReceiptEventFromTemplateActionService : TemplateActionService<IPromptUserToCreateCashReceiptEventFromTemplateAction>, IPromptUserToCreateCashReceiptEventFromTemplateActionService
    {
        public PromptUserToCreateCashReceiptEventFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
