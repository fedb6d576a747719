// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class CreateCashReceiptEventFromTemplateActionService : TemplateActionService<ICreateCashReceiptEventFromTemplateAction>, ICreateCashReceiptEventFromTemplateActionService
    {
        public CreateCashReceiptEventFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
