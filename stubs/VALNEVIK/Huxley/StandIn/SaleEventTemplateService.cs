// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.StandIn
{
    public class SaleEventTemplateService : RecurringTemplateService<ISaleEventTemplate>, ISaleEventTemplateService
    {
        public SaleEventTemplateService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
