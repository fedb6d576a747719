// Business-layer stand-in.
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.Presentation.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// An item's stock figures: on hand and value summed from the stored inventory movements,
    /// committed and on order summed from the item lines of the stored sale and purchase orders.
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
            return Data.List<ISaleOrder>(SetType.SaleOrderItem).SelectMany(o => o.Lines).OfType<ISaleOrderItemLine>()
                .Where(l => l.ItemId == itemId).Sum(l => l.UnitCount);
        }

        public decimal GetOnOrderQuantity(int itemId)
        {
            return Data.List<IPurchaseOrder>(SetType.PurchaseOrder).SelectMany(o => o.Lines).OfType<IPurchaseOrderItemLine>()
                .Where(l => l.ItemId == itemId).Sum(l => l.UnitCount);
        }
    }
}
