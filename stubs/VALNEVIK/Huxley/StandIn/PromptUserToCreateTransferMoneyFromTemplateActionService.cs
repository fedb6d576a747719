// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class PromptUserToCreateTransferMoneyFromTemplateActionService : TemplateActionService<IPromptUserToCreateTransferMoneyFromTemplateAction>, IPromptUserToCreateTransferMoneyFromTemplateActionService
    {
        public PromptUserToCreateTransferMoneyFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
