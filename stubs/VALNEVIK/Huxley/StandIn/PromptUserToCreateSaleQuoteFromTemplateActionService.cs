// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    public class PromptUserToCreateSaleQuoteFromTemplateActionService : TemplateActionService<IPromptUserToCreateSaleQuoteFromTemplateAction>, IPromptUserToCreateSaleQuoteFromTemplateActionService
    {
        public PromptUserToCreateSaleQuoteFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
