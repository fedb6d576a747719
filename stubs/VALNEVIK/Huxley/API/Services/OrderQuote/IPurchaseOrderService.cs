// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.OrderQuote
{
    public interface IPurchaseOrderService : IServiceBase
    {
        IPurchaseOrderItemLine GetNewItemLine();
        IPurchaseOrderLine GetNewLine();
        IPurchaseOrderMiscellaneousLine GetNewMiscellaneousLine();
        IPurchaseOrderProfessionalLine GetNewProfessionalLine();
    }
}
