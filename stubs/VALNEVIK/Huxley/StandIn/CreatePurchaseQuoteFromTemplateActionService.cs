// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class CreatePurchaseQuoteFromTemplateActionService : TemplateActionService<ICreatePurchaseQuoteFromTemplateAction>, ICreatePurchaseQuoteFromTemplateActionService
    {
        public CreatePurchaseQuoteFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
