/*
 * Keeps each feature's settings as one name-to-value dictionary, stored in an ICompanyFileStore
 * under the StoreKeys entry that FeatureMaps assigns to that feature. A single setting is changed
 * by reading the dictionary, updating one entry and writing the dictionary back. Every read or
 * write of the store happens inside a lock on one static object shared by all instances. Boolean
 * reads go through the value's string form, so both stored bools and text such as "true" count.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Feature;

namespace VALNEVIK.Huxley.UI.Model.Caching
{
    ///<summary>
    /// A store to hold different features' settings
    ///</summary>
    public class FeatureSettingsCompanyFileStore : IFeatureSettingsCompanyFileStore
    {
        private readonly ICompanyFileStore _companyFileStore;
        /// <summary>
        /// The lock object is static, so the read-modify-write in SetFeatureSetting is serialized
        /// across all instances, not only within one.
        /// </summary>
        private static readonly object Locker = new object(); 

        public FeatureSettingsCompanyFileStore(ICompanyFileStore companyFileStore)
        {
            _companyFileStore = companyFileStore;
        }

        private StoreKeys GetStoryKeyForFeature(Features featureToLookup)
        {
            try
            {
                // Any failure of the lookup, such as a feature with no map entry, is rethrown as a
                // plain Exception with a fixed message.
                return FeatureMaps.FeatureToStoreKeysMap[featureToLookup];
            }
            catch (Exception)
            {
                throw new Exception("Feature not found when storing/loading feature switches");
            }
        }

        private void  AddOrUpdateFeatureSetting(IDictionary <string, object> featureSettings, string setting, object value)
        {
            featureSettings[setting] = value;
        }

        private object GetSingleSetting(IDictionary <string, object> featureSettings, string settingToLookup)
        {
            if(featureSettings == null) return null;
            return featureSettings.ContainsKey(settingToLookup) ? featureSettings[settingToLookup] : null;
        }

        /// <summary>
        /// Sets a feature's settings, overwriting any which are currently stored.
        /// </summary>
        /// <param name="feature">The feature that the settings belong to.</param>
        /// <param name="featureSettings">The ProperyName/Value dictionary of settings</param>
        public void SetFeatureSettings(Features feature, IDictionary <string, object> featureSettings)
        {
            lock (Locker)
            {
                var storeKey = GetStoryKeyForFeature(feature);
                // The whole stored dictionary is replaced, so any setting not in featureSettings
                // is gone afterwards.
                _companyFileStore.SetObject(storeKey, featureSettings);
            }
        }

        /// <summary>
        /// Setter which adds the feature setting to the feature's stored collection, or updates it if it already exists.
        /// </summary>
        public void SetFeatureSetting(Features feature, string setting, object value)
        {
            var storeKey = GetStoryKeyForFeature(feature);
            lock (Locker)
            {
                // When the feature has no dictionary yet, a new one is created, so the first
                // setting written for a feature starts its collection.
                var featureSettings = _companyFileStore.Get<IDictionary<string, object>>(storeKey) ??
                                      new Dictionary<string, object>();
                AddOrUpdateFeatureSetting(featureSettings, setting, value);
                _companyFileStore.SetObject(storeKey, featureSettings);
            }
        }

        #region GetFeatureSetting(s)
        public object GetFeatureSetting(Features feature, string setting)
        {
            var storeKey = GetStoryKeyForFeature(feature);
            lock (Locker)
            {
                var featureSettings = _companyFileStore.Get<IDictionary<string, object>>(storeKey);
                return GetSingleSetting(featureSettings, setting);
            }
        }

        private bool? GetBoolValue(object value)
        {
            if (value == null) return null;
            bool boolValue;
            // Parsing the string form accepts true, "True" or " false " but not 1 or "yes"; those
            // give null, as does a missing setting.
            if (!Boolean.TryParse(value.ToString(), out boolValue)) return null;

            return boolValue;
        }
        public bool? GetBoolFeatureSetting(Features feature, string setting)
        {
            var storeKey = GetStoryKeyForFeature(feature);
            lock (Locker)
            {
                var featureSettings = _companyFileStore.Get<IDictionary<string, object>>(storeKey);
                if (featureSettings == null) return null;
                var value = GetSingleSetting(featureSettings, setting);
                return GetBoolValue(value);
            }       
        }

        public bool GetBoolFeatureSetting(Features feature, string setting, bool defaultValue)
        {
            // A missing store entry, a missing setting and an unparsable value all return null,
            // and each of them falls back to defaultValue.
            var value = GetBoolFeatureSetting(feature, setting);
            return value ?? defaultValue;
        }
        #endregion
    }
}
