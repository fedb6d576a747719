using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Looks display texts up by their resource key.
    /// </summary>
    public static class LocalisationUtils
    {
        /// <summary>
        /// The text kept under the key; the key itself when there is none. The wording is the
        /// same for every product profile.
        /// </summary>
        public static string GetLocalisedText(string key, IUIProductProfile profile)
        {
            return Languages.ResourceManager.GetString(key ?? string.Empty) ?? key;
        }
    }
}
