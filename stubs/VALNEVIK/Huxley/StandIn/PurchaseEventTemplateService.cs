// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.StandIn
{
    public class PurchaseEventTemplateService : RecurringTemplateService<IPurchaseEventTemplate>, IPurchaseEventTemplateService
    {
        public PurchaseEventTemplateService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
