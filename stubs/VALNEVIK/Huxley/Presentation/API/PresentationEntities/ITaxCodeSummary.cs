// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ITaxCodeSummary
    {
        int Id { get; }
        string Code { get; }
        string Description { get; }
        short CodeType { get; }
        double Rate { get; }
        bool IsConsolidated { get; }
    }
}
