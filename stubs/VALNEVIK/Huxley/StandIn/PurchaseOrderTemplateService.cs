// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    public class PurchaseOrderTemplateService : RecurringTemplateService<IPurchaseOrderTemplate>, IPurchaseOrderTemplateService
    {
        public PurchaseOrderTemplateService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
