// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class CreateCashPaymentEventFromTemplateActionService : TemplateActionService<ICreateCashPaymentEventFromTemplateAction>, ICreateCashPaymentEventFromTemplateActionService
    {
        public CreateCashPaymentEventFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
