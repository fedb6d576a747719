// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ITaxTableLookup : ILookupKey
    {
        string Description { get; }
    }
}
