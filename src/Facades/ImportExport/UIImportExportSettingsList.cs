/*
 * Typed list of import/export settings facades, created empty or from a sequence of settings
 * business objects handed to the base list, which is UIObjectList rather than the entity list
 * base.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.Helpers.ImportExportService;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.ImportExport
{
    public class UIImportExportSettingsList : UIObjectList<UIImportExportSettings, IImportExportSettings>
    {
        public UIImportExportSettingsList()
        {
        }

        public UIImportExportSettingsList(IEnumerable<IImportExportSettings> list) : base(list)
        {
        }
    }
}
