// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Services.RecurringTransaction
{
    /// <summary>
    /// A transaction made from a recurring template.
    /// </summary>
    public interface IEventCreatedFromTemplate
    {
        string Memo { get; }
        
        ActionTemplateType ActionType { get; }
        
        AlertType Alert { get; }
        
        DateTime? LastPosted { get; }
        
        IAmount Amount { get; }
        
        int EventId { get; }
    }
}
