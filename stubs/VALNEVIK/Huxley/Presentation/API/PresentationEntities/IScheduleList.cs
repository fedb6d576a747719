// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// A recurring transaction's schedule, as the to-do list shows it.
    /// </summary>
    public interface IScheduleList
    {
        int Id { get; }
        
        string Name { get; }
        
        int? Overdue { get; }
        
        ScheduleFrequency Frequency { get; }
        
        DateTime? LastPosted { get; }
        
        DateTime? NextDue { get; }
        
        ScheduleType Type { get; }
        
        int ActionId { get; }
        
        TemplateType TemplateType { get; }
        
        decimal TemplateAmount { get; }
    }
}
