// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// How the file for the accountant is handed over.
    /// </summary>
    public enum SendToAccountantAction
    {
    }
}
