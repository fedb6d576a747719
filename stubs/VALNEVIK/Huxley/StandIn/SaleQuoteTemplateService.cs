// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.StandIn
{
    public class SaleQuoteTemplateService : RecurringTemplateService<ISaleQuoteTemplate>, ISaleQuoteTemplateService
    {
        public SaleQuoteTemplateService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
