// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// The kind of transaction an item register line comes from.
    /// </summary>
    public enum InventorySourceType
    {
        InventoryAdjustment,
        BuildItem,
        ReceiveItems,
        Purchase,
        Sale,
    }
}
