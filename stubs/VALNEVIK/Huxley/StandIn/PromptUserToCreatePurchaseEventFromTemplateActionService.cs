// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class PromptUserToCreatePurchaseEventFromTemplateActionService : TemplateActionService<IPromptUserToCreatePurchaseEventFromTemplateAction>, IPromptUserToCreatePurchaseEventFromTemplateActionService
    {
        public PromptUserToCreatePurchaseEventFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
