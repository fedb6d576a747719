// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// An item whose stock is below its restocking level.
    /// </summary>
    public interface IStockAlertList
    {
        int Id { get; }
        
        string Name { get; }
        
        bool IsOrder { get; }
        
        bool IsBuild { get; }
        
        double OnHand { get; }
        
        decimal OnOrder { get; }
        
        decimal Committed { get; }
        
        int SupplierId { get; }
    }
}
