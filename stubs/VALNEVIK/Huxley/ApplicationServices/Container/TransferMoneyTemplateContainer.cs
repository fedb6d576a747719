// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class TransferMoneyTemplateContainer : RecurringTransactionScheduleContainer, ITransferMoneyTemplateContainer
    {
        public string TemplateName { get; set; }
        public ITransferMoneyEvent TransferMoneyEvent { get; set; }
    }
}
