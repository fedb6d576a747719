// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICommentSummary
    {
        int Id { get; }
        string Description { get; }
    }
}
