// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.StandIn
{
    public class GeneralAccountingEventTemplateService : RecurringTemplateService<IGeneralAccountingEventTemplate>, IGeneralAccountingEventTemplateService
    {
        public GeneralAccountingEventTemplateService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
