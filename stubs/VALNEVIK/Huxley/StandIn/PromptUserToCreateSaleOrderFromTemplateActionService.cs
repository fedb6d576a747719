// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class PromptUserToCreateSaleOrderFromTemplateActionService : TemplateActionService<IPromptUserToCreateSaleOrderFromTemplateAction>, IPromptUserToCreateSaleOrderFromTemplateActionService
    {
        public PromptUserToCreateSaleOrderFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
