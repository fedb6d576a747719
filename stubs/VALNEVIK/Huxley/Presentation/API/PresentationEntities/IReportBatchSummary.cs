// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// A report batch as a list shows it.
    /// </summary>
    public interface IReportBatchSummary
    {
        int Id { get; }

        string BatchName { get; }
    }
}
