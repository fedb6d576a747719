// Business-layer stand-in.
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// Makes what an import or export needs.
    /// </summary>
    public interface IImportExportHelperService : IServiceBase
    {
        /// <summary>
        /// New export criteria with every kind of criterion.
        /// </summary>
        IExportCriteria GetNewExportCriterias();
    }
}
