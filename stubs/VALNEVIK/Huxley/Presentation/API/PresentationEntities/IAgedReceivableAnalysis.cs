// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IAgedReceivableAnalysis : IAgedAnalysis
    {
        bool IsOnCreditHold { get; }
    }
}
