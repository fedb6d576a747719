// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// Imports the sales of the retail program.
    /// </summary>
    public interface IRetailManagerImportService : IServiceBase
    {
    }
}
