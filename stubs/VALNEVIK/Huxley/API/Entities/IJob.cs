// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IJob : IAggregateRoot
    {
        IEnumerable<int> Children { get; set; }
        string Contact { get; set; }
        int? CustomerCardId { get; set; }
        string Description { get; set; }
        DateTime? EndDate { get; set; }
        string Identifier { get; set; }
        bool IsHeader { get; set; }
        bool IsTrackingReimbursements { get; set; }
        bool IsVisible { get; set; }
        string Manager { get; set; }
        string Name { get; set; }
        int? ParentJobId { get; set; }
        double PercentCompleted { get; set; }
        DateTime? StartDate { get; set; }
        short Joblevel { get; set; }
    }
}
