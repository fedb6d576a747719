using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.Model.Facades.Locations;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
  /// <summary>
  /// Represents a item line in the presentation layer.
  /// </summary>
  public interface IUIPurchaseItemLine
  {
    /// <summary>
    /// Gets or sets the unit amount of the item.
    /// </summary>
    decimal UnitAmount { get; set; }

    /// <summary>
    /// Gets or sets the unit amount of the item.
    /// </summary>
    decimal? UnitAmountForeign { get; set; }

    /// <summary>
    /// Gets or sets the number of units of the item billed.
    /// </summary>
    decimal UnitCount { get; set; }

    /// <summary>
    /// Gets or sets the number of units received.
    /// </summary>
    decimal UnitReceived { get; set; }

    /// <summary>
    /// Gets or sets the discounted amount of the item.
    /// </summary>
    decimal PercentDiscount { get; set; }

    /// <summary>
    /// Gets or sets the item in the item line.
    /// </summary>
    UIItemLookup Item { get; set; }

    /// <summary>
    /// Gets or sets the total for selected item.
    /// </summary>
    decimal ItemTotal { get; set; }

    /// <summary>
    /// Gets or sets the total for selected item (foreign currency).
    /// </summary>
    decimal ItemTotalForeign { get; set; }

    /// <summary>
    /// Gets or sets an unit quantity of the backorder.
    /// </summary>
    decimal UnitBackOrder { get; set; }

    /// <summary>
    /// Gets or sets the selected location.
    /// </summary>
    UILocationLookup Location { get; set; }

    /// <summary>
    /// Gets or sets the Units quantity to receive.
    /// </summary>
    decimal ReceiveUnitCount { get; set; }
  }
}
