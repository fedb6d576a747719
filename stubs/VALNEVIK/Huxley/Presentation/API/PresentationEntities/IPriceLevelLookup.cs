// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPriceLevelLookup : ILookupKey
    {
        string Name { get; }

        bool IsSystem { get; }

        int Index { get; }
    }
}
