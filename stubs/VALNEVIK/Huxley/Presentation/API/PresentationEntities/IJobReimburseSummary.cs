// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IJobReimburseSummary : IEntity
    {
        int EventId { get; }

        int LineId { get; }

        string SupplierName { get; }

        string Description { get; }

        DateTime DateOccurred { get; }

        string JobNumber { get; }

        int JobId { get; }

        decimal? Cost { get; }

        int? CardId { get; }

        Type DomainType { get; }
    }
}
