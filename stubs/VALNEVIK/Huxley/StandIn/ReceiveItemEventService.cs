// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.OrderPurchase;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// New lines of a receipt of items on an order.
    /// </summary>
    public class ReceiveItemEventService : StandInService, IReceiveItemEventService
    {
        public ReceiveItemEventService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IReceiveItemEventLine GetNewLine() => PurchaseEvents.NewLine<IReceiveItemEventLine>();
    }
}
