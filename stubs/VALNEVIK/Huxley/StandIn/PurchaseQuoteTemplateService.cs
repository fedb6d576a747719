// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    public class PurchaseQuoteTemplateService : RecurringTemplateService<IPurchaseQuoteTemplate>, IPurchaseQuoteTemplateService
    {
        public PurchaseQuoteTemplateService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
