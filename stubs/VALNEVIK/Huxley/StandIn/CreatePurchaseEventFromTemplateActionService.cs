// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class CreatePurchaseEventFromTemplateActionService : TemplateActionService<ICreatePurchaseEventFromTemplateAction>, ICreatePurchaseEventFromTemplateActionService
    {
        public CreatePurchaseEventFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
