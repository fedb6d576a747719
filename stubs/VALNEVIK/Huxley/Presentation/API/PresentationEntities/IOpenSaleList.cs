// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// A sale with a balance still to receive.
    /// </summary>
    public interface IOpenSaleList
    {
        int Id { get; }
        
        string Name { get; }
        
        int Overdue { get; }
        
        string EventId { get; }
        
        DateTime DueDate { get; }
        
        decimal BalanceDue { get; }
        
        int CardId { get; }
    }
}
