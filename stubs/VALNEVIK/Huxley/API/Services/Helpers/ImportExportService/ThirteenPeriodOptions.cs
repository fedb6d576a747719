// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// Whether an account export includes the thirteenth period.
    /// </summary>
    public enum ThirteenPeriodOptions
    {
    }
}
