// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class CreateSaleOrderFromTemplateActionService : TemplateActionService<ICreateSaleOrderFromTemplateAction>, ICreateSaleOrderFromTemplateActionService
    {
        public CreateSaleOrderFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
