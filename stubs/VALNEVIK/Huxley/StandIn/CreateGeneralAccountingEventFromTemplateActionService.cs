// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class CreateGeneralAccountingEventFromTemplateActionService : TemplateActionService<ICreateGeneralAccountingEventFromTemplateAction>, ICreateGeneralAccountingEventFromTemplateActionService
    {
        public CreateGeneralAccountingEventFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
