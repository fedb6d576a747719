// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ITimesheetSummary : IEntity
    {
        DateTime Date { get; }

        int PayrollCategory { get; }

        int? Activity { get; }

        int? Job { get; }

        int? Customer { get; }

        string Notes { get; }

        string StartStopDescription { get; }

        decimal? Hour { get; }

        decimal? HoursPaid { get; }
    }
}
