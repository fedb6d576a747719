// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// A card whose contact log asks for it to be contacted again.
    /// </summary>
    public interface IContactAlertList
    {
        int Id { get; }
        
        int CardId { get; }
        
        string Name { get; }
        
        int Overdue { get; }
        
        CardType Type { get; }
        
        DateTime Date { get; }
        
        DateTime RecontactDate { get; }
    }
}
