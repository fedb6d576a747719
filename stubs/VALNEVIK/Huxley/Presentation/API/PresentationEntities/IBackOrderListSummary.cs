// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBackOrderListSummary
    {
        int ItemId { get; }
        string ItemNumber { get; }
        string ItemName { get; }
        int LocationId { get; }
        string LocationIdentifier { get; }
        decimal Quantity { get; }
        BackOrderListAction Action { get; set; }
        bool CanBuild { get; }
        bool CanBuy { get; }
        bool CanBackOrder { get; }
    }
}
