// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// Which items an item list shows: all of them, or those bought, sold or inventoried.
    /// </summary>
    public enum ItemType
    {
        All,
        Bought,
        Sold,
        Inventoried,
    }
}
