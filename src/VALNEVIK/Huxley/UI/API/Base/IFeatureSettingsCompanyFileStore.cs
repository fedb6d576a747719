/*
 * Declares settings kept for each feature switch as named object values. A whole dictionary can be
 * set at once, single values can be set or read, and boolean reads come in two forms: one that can
 * return null, and one that takes a default.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The settings of each feature switch, by setting name.
    /// </summary>
    public interface IFeatureSettingsCompanyFileStore
    {
        void SetFeatureSettings(Features feature, IDictionary<string, object> featureSettings);

        void SetFeatureSetting(Features feature, string setting, object value);

        object GetFeatureSetting(Features feature, string setting);

        bool? GetBoolFeatureSetting(Features feature, string setting);

        /// <summary>
        /// Use this overload when the caller needs a plain bool and can name the value to use in
        /// place of a missing one.
        /// </summary>
        bool GetBoolFeatureSetting(Features feature, string setting, bool defaultValue);
    }
}
