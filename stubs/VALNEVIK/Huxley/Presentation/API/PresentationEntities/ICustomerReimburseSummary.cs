// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICustomerReimburseSummary : IEntity
    {
        int EventId { get; }

        int LineId { get; }

        string SupplierName { get; }

        string Description { get; }

        DateTime DateOccurred { get; }

        string JobNumber { get; }

        decimal? Cost { get; }

        int? CardId { get; }

        int JobId { get; }

        Type DomainType { get; }

        int? ItemId { get; }

        decimal? UnitCount { get; }
    }
}
