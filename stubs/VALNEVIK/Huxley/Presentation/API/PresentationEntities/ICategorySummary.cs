// Business-layer stand-in.

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICategorySummary
    {
        int Id { get; }
        string Identifier { get; }
        string Name { get; }
        bool IsActive { get; }
    }
}
