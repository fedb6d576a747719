/*
 * Typed list of UINewCompanyFileSettings wrappers; the constructor that takes a sequence hands the
 * INewCompanyFileSettings entities to the UIObjectList base.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.EasySetupAssistant
{
    public class UINewCompanyFileSettingsList : UIObjectList<UINewCompanyFileSettings, INewCompanyFileSettings>
    {
        public UINewCompanyFileSettingsList()
        {
        }

        public UINewCompanyFileSettingsList(IEnumerable<INewCompanyFileSettings> list) : base(list)
        {
        }
    }
}
