// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.StandIn
{
    public class CashReceiptEventTemplateService : RecurringTemplateService<ICashReceiptEventTemplate>, ICashReceiptEventTemplateService
    {
        public CashReceiptEventTemplateService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
