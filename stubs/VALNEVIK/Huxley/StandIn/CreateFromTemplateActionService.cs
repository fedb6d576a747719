// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stored actions of every kind.
    /// </summary>
    public class CreateFromTemplateActionService : TemplateActionService<ICreateFromTemplateAction>, ICreateFromTemplateActionService
    {
        public CreateFromTemplateActionService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
