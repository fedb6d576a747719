// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// An item's stock figures, summed from the stored inventory movements. Orders are not kept
    /// by the stand-in, so nothing is committed to or expected from them.
    /// </summary>
    public class PresentationInventoryService : StandInService, IPresentationInventoryService
    {
        public PresentationInventoryService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public double GetOnHandQuantity(int itemId)
        {
            return (double)InventoryLedger.OnHand(Data, itemId);
        }

        public decimal GetCurrentValue(int itemId)
        {
            return InventoryLedger.Value(Data, itemId);
        }

        public decimal GetCommittedQuantity(int itemId)
        {
            return 0m;
        }

        public decimal GetOnOrderQuantity(int itemId)
        {
            return 0m;
        }
    }
}
