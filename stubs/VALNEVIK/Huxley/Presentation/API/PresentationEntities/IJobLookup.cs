// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IJobLookup : ILookupKey
    {
        string Name { get; }

        string Identifier { get; }

        bool IsHeader { get; }

        bool IsVisible { get; }
    }
}
