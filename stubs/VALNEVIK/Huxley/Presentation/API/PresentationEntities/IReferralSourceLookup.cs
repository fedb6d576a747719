// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IReferralSourceLookup : ILookupKey
    {
        string Description { get; }
    }
}
