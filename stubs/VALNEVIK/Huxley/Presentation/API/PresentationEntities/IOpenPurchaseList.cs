// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// A purchase with a balance still to pay.
    /// </summary>
    public interface IOpenPurchaseList
    {
        int Id { get; }
        
        string Name { get; }
        
        int Overdue { get; }
        
        int DiscountDue { get; }
        
        string EventId { get; }
        
        DateTime DueDate { get; }
        
        decimal BalanceDue { get; }
        
        decimal? BalanceDueForeign { get; }
        
        int? ForeignCurrencyId { get; }
        
        string ForeignCurrencyCode { get; }
        
        int CardId { get; }
    }
}
