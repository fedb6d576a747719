// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.EventTemplates;

namespace VALNEVIK.Huxley.StandIn
{
    public class TransferMoneyTemplateService : RecurringTemplateService<ITransferMoneyEventTemplate>, ITransferMoneyTemplateService
    {
        public TransferMoneyTemplateService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }
    }
}
