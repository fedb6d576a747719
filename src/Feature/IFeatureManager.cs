/*
 * Declares a feature manager that is also a company-file feature settings store. It registers and
 * unregisters stores by key and checks or retrieves features, optionally per identifier, which
 * defaults to empty.
 */
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Feature
{
    public interface IFeatureManager : VALNEVIK.Huxley.UI.API.Base.IFeatureSettingsCompanyFileStore
    {
        void RegisterStore(FeatureStoreRegistration registration);

        void UnregisterStore(object key);

        bool IsEnabled(Features feature, string identifier = "");

        void Retrieve(Features feature, string identifier = "");
    }

}
