// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class PromptUserToCreateCashPaymentEventFromTemplateActionService : TemplateActionService<IPromptUserToCreateCashPaymentEventFromTemplateAction>, IPromptUserToCreateCashPaymentEventFromTemplateActionService
    {
        public PromptUserToCreateCashPaymentEventFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
