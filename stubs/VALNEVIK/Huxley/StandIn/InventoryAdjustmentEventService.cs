// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Stored inventory adjustments and their new lines.
    /// </summary>
    public class InventoryAdjustmentEventService : StandInService, IInventoryAdjustmentEventService
    {
        public InventoryAdjustmentEventService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IInventoryAdjustmentEvent GetItemById(int id)
        {
            return Data.Get<IInventoryAdjustmentEvent>(SetType.InventoryAdjustmentEvent, id);
        }

        public IInventoryAdjustmentEventLine GetNewLine()
        {
            return Record.Create<IInventoryAdjustmentEventLine>();
        }
    }
}
