// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface IPurchaseEventService : IServiceBase
    {
        IPurchaseEventItemLine GetNewItemLine();
        IPurchaseEventLine GetNewLine();
        IPurchaseEventMiscellaneousLine GetNewMiscellaneousLine();
        IPurchaseEventProfessionalLine GetNewProfessionalLine();

        IPurchaseEvent SetTax(IPurchaseEvent purchaseEvent, int lineIndex, ITaxCode taxCode, decimal amount);
    }
}
