// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class CreateSaleEventFromTemplateActionService : TemplateActionService<ICreateSaleEventFromTemplateAction>, ICreateSaleEventFromTemplateActionService
    {
        public CreateSaleEventFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
