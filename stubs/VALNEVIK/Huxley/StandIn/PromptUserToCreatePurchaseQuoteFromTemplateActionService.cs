// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class PromptUserToCreatePurchaseQuoteFromTemplateActionService : TemplateActionService<IPromptUserToCreatePurchaseQuoteFromTemplateAction>, IPromptUserToCreatePurchaseQuoteFromTemplateActionService
    {
        public PromptUserToCreatePurchaseQuoteFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
