// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// The journal exported transactions come from.
    /// </summary>
    public enum SourceJournal
    {
    }
}
