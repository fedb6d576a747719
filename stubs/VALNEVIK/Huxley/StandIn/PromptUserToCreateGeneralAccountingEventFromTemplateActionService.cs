// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class PromptUserToCreateGeneralAccountingEventFromTemplateActionService : TemplateActionService<IPromptUserToCreateGeneralAccountingEventFromTemplateAction>, IPromptUserToCreateGeneralAccountingEventFromTemplateActionService
    {
        public PromptUserToCreateGeneralAccountingEventFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
