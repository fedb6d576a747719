// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICustomFormSummary
    {
        int Id { get; }
        string FormName { get; }
        string Description { get; }
        int? FormCategory { get; }
    }
}
