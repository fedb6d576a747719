// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    public class SaleOrderTemplateService : RecurringTemplateService<ISaleOrderTemplate>, ISaleOrderTemplateService
    {
        public SaleOrderTemplateService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
