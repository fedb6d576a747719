// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IShippingMethodSummary
    {
        int Id { get; }
        string Description { get; }
    }
}
