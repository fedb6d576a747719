// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ITaxCodeLookup : ILookupKey
    {
        string Code { get; }
        string Description { get; }
        double Rate { get; }
        TaxCodeType CodeType { get; }
        bool IsConsolidated { get; }
    }
}
