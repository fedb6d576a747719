// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The computed members of the inventory records.
    /// </summary>
    public static class InventoryDefinitions
    {
        public static void Register()
        {
            // An item is bought, sold or inventoried when it holds those details.
            Record.Define<IItem>("IsPurchased", (item, arguments) => item.PurchasedItem != null);
            Record.Define<IItem>("IsSold", (item, arguments) => item.SoldItem != null);
            Record.Define<IItem>("IsInventoried", (item, arguments) => item.InventoriedItem != null);
            Record.Define<IItem>("IsNew", (item, arguments) => item.Id == 0);
        }
    }
}
