// Business-layer stand-in.

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// Layout of a sale to print: item, service and the like as basic, online, point of sale or bulk.
    /// </summary>
    public enum SaleType
    {
        Basic,
        Online,
        Pos,
        Bulk,
    }
}
