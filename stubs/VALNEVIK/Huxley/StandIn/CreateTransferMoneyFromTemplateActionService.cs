// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class CreateTransferMoneyFromTemplateActionService : TemplateActionService<ICreateTransferMoneyFromTemplateAction>, ICreateTransferMoneyFromTemplateActionService
    {
        public CreateTransferMoneyFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
