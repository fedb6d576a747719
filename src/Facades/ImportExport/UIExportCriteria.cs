/*
 * Common base for the export criteria facades, tying each to an IExportCriteria business object
 * through UIObject.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExport
{
    using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UIExportCriteria: UIObject<IExportCriteria>
    {
        public UIExportCriteria(IExportCriteria entity): base(entity)
        {
        }
    }
}
