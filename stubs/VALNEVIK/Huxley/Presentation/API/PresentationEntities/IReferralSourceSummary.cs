// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IReferralSourceSummary
    {
        int Id { get; }
        string Description { get; }
    }
}
