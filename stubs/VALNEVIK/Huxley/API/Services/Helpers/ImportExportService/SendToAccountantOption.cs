// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// What the accountant is sent.
    /// </summary>
    public enum SendToAccountantOption
    {
    }
}
