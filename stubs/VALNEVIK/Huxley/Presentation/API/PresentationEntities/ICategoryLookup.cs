// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICategoryLookup : ILookupKey
    {
        string Identifier { get; }

        string Name { get; }

        bool IsActive { get; }
    }
}
