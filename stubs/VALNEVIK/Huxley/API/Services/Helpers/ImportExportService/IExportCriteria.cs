// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// Which records an export includes.
    /// </summary>
    public interface IExportCriteria
    {
    }
}
