/*
 * Reports whether the SSO flow is on by reading the IsSsoEnabled app setting, which defaults to
 * true when unset.
 */
namespace VALNEVIK.Huxley.UI.Model.Feature
{
    public static class SsoServices
    {
        private const string IsSsoEnabledSettingKey = "IsSsoEnabled";
        public static bool IsSsoFlowEnabled()
        {
            return VALNEVIK.Huxley.Utilities.Context.ConfigurationHelper.GetAppSettingStatic(IsSsoEnabledSettingKey, true);
        }
    }
}
