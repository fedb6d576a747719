// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportFormsService
{
    /// <summary>
    /// How importing a form came out.
    /// </summary>
    public enum ImportResultType
    {
        Success,
        Success_with_warnings,
        Skipped,
    }
}
