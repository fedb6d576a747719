// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class CreateSaleQuoteFromTemplateActionService : TemplateActionService<ICreateSaleQuoteFromTemplateAction>, ICreateSaleQuoteFromTemplateActionService
    {
        public CreateSaleQuoteFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
