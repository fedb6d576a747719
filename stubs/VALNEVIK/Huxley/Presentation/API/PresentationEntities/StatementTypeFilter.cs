// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// The kind of customer statement printed.
    /// </summary>
    public enum StatementTypeFilter
    {
        Statement,
    }
}
