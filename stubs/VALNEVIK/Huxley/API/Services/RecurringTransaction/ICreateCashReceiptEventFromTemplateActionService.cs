// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
namespace VALNEVIK.Huxley.API.Services.RecurringTransaction
{
    public interface ICreateCashReceiptEventFromTemplateActionService : IActionServiceBase<ICreateCashReceiptEventFromTemplateAction>
    {
    }
}
