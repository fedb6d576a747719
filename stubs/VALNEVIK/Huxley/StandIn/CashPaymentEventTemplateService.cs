// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.StandIn
{
    public class CashPaymentEventTemplateService : RecurringTemplateService<ICashPaymentEventTemplate>, ICashPaymentEventTemplateService
    {
        public CashPaymentEventTemplateService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
