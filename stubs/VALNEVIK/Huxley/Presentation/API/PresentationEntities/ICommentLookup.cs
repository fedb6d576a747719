// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICommentLookup : ILookupKey
    {
        string Description { get; }
    }
}
