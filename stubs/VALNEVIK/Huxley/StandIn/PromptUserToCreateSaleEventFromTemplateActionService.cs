// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class PromptUserToCreateSaleEventFromTemplateActionService : TemplateActionService<IPromptUserToCreateSaleEventFromTemplateAction>, IPromptUserToCreateSaleEventFromTemplateActionService
    {
        public PromptUserToCreateSaleEventFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
