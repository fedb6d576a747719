// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// An order not yet turned into a sale.
    /// </summary>
    public interface ISaleOrderList
    {
        int Id { get; }
        
        string Name { get; }
        
        string EventId { get; }
        
        DateTime? PromisedDate { get; }
        
        decimal BalanceDue { get; }
        
        decimal? BalanceDueForeign { get; }
        
        string ForeignCurrencyCode { get; }
    }
}
