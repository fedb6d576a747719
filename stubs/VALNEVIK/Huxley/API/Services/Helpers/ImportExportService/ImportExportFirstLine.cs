// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// What the first line of an import or export file holds.
    /// </summary>
    public enum ImportExportFirstLine
    {
        Content,
        Header,
    }
}
