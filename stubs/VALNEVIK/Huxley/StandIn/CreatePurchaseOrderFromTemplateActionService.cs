// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class CreatePurchaseOrderFromTemplateActionService : TemplateActionService<ICreatePurchaseOrderFromTemplateAction>, ICreatePurchaseOrderFromTemplateActionService
    {
        public CreatePurchaseOrderFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
