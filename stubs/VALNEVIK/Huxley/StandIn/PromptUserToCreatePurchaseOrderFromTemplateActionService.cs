// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class PromptUserToCreatePurchaseOrderFromTemplateActionService : TemplateActionService<IPromptUserToCreatePurchaseOrderFromTemplateAction>, IPromptUserToCreatePurchaseOrderFromTemplateActionService
    {
        public PromptUserToCreatePurchaseOrderFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
