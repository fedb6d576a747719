// Business-layer stand-in.

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICardJob
    {
        int CardId { get; }

        int JobId { get; }

        string JobName { get; }

        string JobNumber { get; }

        bool IsTrackingReimbursements { get; }

        string IsTrackingReimbursementsText { get; }

        double PercentCompleted { get; }

        decimal NetProfitLoss { get; }
    }
}
