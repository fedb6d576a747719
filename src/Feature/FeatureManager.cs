using VALNEVIK.Huxley.UI.API.Enums;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Feature
{
    using VALNEVIK.Huxley.UI.API.Base;
    using System;
    using System.Linq;

    /// <summary>
    /// Keeps cached settings per registered company file store and fetches missing switches from
    /// that store's provider. Stores are tried newest first.
    /// </summary>
    public class FeatureManager : IFeatureManager, IFeatureSettingsCompanyFileStore
    {
        /// <summary>
        /// SynchronizedCollection lets stores be added and removed from several threads;
        /// reading a setting copies the stores under its lock, the other LINQ calls below do not
        /// take it.
        /// </summary>
        private readonly System.Collections.Generic.SynchronizedCollection<FeatureStoreRegistration> _innerStores;

        public FeatureManager()
        {
            this._innerStores = new System.Collections.Generic.SynchronizedCollection<FeatureStoreRegistration>();
        }

        /// <summary>
        /// The default feature file.
        /// </summary>
        public const string DefaultFeatureFile = "features.json";

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>
        /// The singleton instance.
        /// </value>
        public static IFeatureManager Current { get; } = new FeatureManager();

        /// <summary>
        /// Gets the stores.
        /// </summary>
        /// <value>
        /// The registered stores.
        /// </value>
        public IReadOnlyCollection<FeatureStoreRegistration> Stores
        {
            get
            {
                // Returns a read-only view over the live collection rather than a copy, so later
                // registrations show through it.
                return _innerStores.AsReadOnly();
            }
        }

        /// <summary>
        /// Returns the feature setting as a bool
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <param name="setting">The setting.</param>
        /// <returns>The value if found, otherwise null.</returns>
        public bool? GetBoolFeatureSetting(Features feature, string setting)
        {
            return GetFeatureSetting(s => s.GetBoolFeatureSetting(feature, setting));
        }

        /// <summary>
        /// Returns the feature setting as a bool
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <param name="setting">The setting.</param>
        /// <param name="defaultValue">The default value if the setting is not found. Defaults to false.</param>
        /// <returns>The value if found, otherwise default value.</returns>
        public bool GetBoolFeatureSetting(Features feature, string setting, bool defaultValue)
        {
            // A missing setting and an explicit null both fall back to defaultValue.
            return GetFeatureSetting(s => s.GetBoolFeatureSetting(feature, setting)) ?? defaultValue;
        }

        /// <summary>
        /// Returns the feature setting
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <param name="setting">The setting.</param>
        /// <returns>The value if found, otherwise null.</returns>
        public object GetFeatureSetting(Features feature, string setting)
        {
            return GetFeatureSetting<object>(s => s.GetFeatureSetting(feature, setting));
        }

        /// <summary>
        /// Sets the feature setting.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <param name="setting">The setting.</param>
        /// <param name="value">The value.</param>
        public void SetFeatureSetting(Features feature, string setting, object value)
        {
            // Writes go only to the most recently registered store, because RegisterStore inserts
            // at index 0.
            var registration = _innerStores.FirstOrDefault();

            if (registration == null)
            {
                throw new InvalidOperationException("No stores have been added.");
            }

            registration.Store.SetFeatureSetting(feature, setting, value);
        }

        /// <summary>
        /// Sets the multiple feature settings. 
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <param name="featureSettings">Dictionary of feature settings as key-value pairs.</param>
        public void SetFeatureSettings(Features feature, IDictionary<string, object> featureSettings)
        {
            var registration = _innerStores.FirstOrDefault();

            if (registration == null)
            {
                throw new InvalidOperationException("No stores have been added.");
            }

            registration.Store.SetFeatureSettings(feature, featureSettings);
        }

        /// <summary>
        /// Gets the setting from the stores in order of registration.
        /// </summary>
        /// <typeparam name="TResult">The type of setting.</typeparam>
        /// <param name="selector">The selector.</param>
        /// <returns>The setting, or null if none is available.</returns>
        private TResult GetFeatureSetting<TResult>(Func<IFeatureSettingsCompanyFileStore, TResult> selector)
        {
            FeatureStoreRegistration[] stores;
            lock (this._innerStores.SyncRoot)
            {
                stores = this._innerStores.ToArray();
            }

            if (!stores.Any())
            {
                throw new InvalidOperationException("No stores have been added.");
            }

            return stores.Select(store => selector(store.Store)).Where(setting => setting != null).FirstOrDefault();
        }

        /// <summary>
        /// Retrieves the data from the service.
        /// </summary>
        /// <param name="feature">The feature to retrieve data for.</param>
        /// <param name="identifier">Additional information required when making requests. Optional.</param>
        public void Retrieve(Features feature, string identifier = "")
        {
            // Retrieval always uses the newest registration's provider and writes into that
            // registration's store.
            var registration = _innerStores.FirstOrDefault();

            if (registration == null)
            {
                throw new InvalidOperationException("No stores have been added.");
            }

            // ARLIVE-230688 - Find page feature maps to a given feature
            string featurePage = FeatureMaps.FeatureToPageMap[feature];

            // ARLIVE-230688 - Find store key maps to a specific page
            IDictionary<string, object> results = registration.Provider.Get(featurePage, identifier);

            // With no answer or no IsEnabled key, nothing is cached, so the next IsEnabled call
            // asks the provider again.
            if (results == null || !results.ContainsKey("IsEnabled"))
            {
                return;
            }
            
            object value = results["IsEnabled"];
            // IsEnabled is saved before the extra settings. If saving an extra setting throws, the
            // cached on/off state is already written.
            SetFeatureSetting(feature, "IsEnabled", value);
                
            // Only features with extra setting names save more than IsEnabled. Keys in the
            // response that are not listed are dropped.
            if (!FeatureMaps.FeatureToFeatureSettingsMap.ContainsKey(feature))
            {
                //Skipping the cached key save opertaion if there are empty featureSettings
                return;
            }

            // ARLive-230688 - Find matching feature store keys
            FeatureMaps.FeatureToFeatureSettingsMap[feature].ForEach(featureSetting => 
            {
                // ARLIVE-230688 - Need to save every key from the server response
                if (results.TryGetValue(featureSetting, out object featureValue))
                {
                    SetFeatureSetting(feature, featureSetting, featureValue);
                }
            });
        }

        /// <summary>
        /// Registers a store.
        /// </summary>
        /// <param name="registration">The registration.</param>
        /// <exception cref="System.ArgumentNullException">registration</exception>
        public void RegisterStore(FeatureStoreRegistration registration)
        {
            if (registration == null)
            {
                throw new ArgumentNullException("registration");
            }

            // Inserting at the front makes the latest registration the target of writes and the
            // first one read.
            _innerStores.Insert(0, registration);
        }

        /// <summary>
        /// Unregisters a store.
        /// </summary>
        /// <param name="key">The key of the store to unregister.</param>
        /// <exception cref="System.ArgumentNullException">key</exception>
        public void UnregisterStore(object key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            // Keys are compared by reference. SingleOrDefault throws if two registrations share
            // the same key object.
            var registration = _innerStores.SingleOrDefault(x => x.Key == key);
            if (registration != null)
            {
                _innerStores.Remove(registration);
            }
        }

        /// <summary>
        /// Checks if the feature is supported. 
        ///  The request will check if a specific feature is supported in both of metadata and the feature toggle service.
        ///  It will return false if the feature is not enabled(FT Off), listed (metadata), or the settings are stale.
        ///  It will return true if the feature is enabled, listed, and the settings are still fresh.
        /// </summary>
        /// <param name="feature">The feature to check.</param>
        /// <param name="identifier">Additional information required when making requests. It is optional</param>
        /// <returns>Returns true if the feature is supported; otherwise false.</returns>
        public bool IsEnabled(Features feature, string identifier = "")
        {
            // A cached value, true or false, is returned without contacting the provider. Only a
            // missing value triggers a fetch.
            var isEnabled = GetBoolFeatureSetting(feature, "IsEnabled");

            if (isEnabled != null)
            {
                return isEnabled.Value;
            }

            // Nothing found in cache so retrieve from the server.
            Retrieve(feature, identifier);

            // Now check the cached result is present otherwise default to false.
            return GetBoolFeatureSetting(feature, "IsEnabled", false);
        }
    }
}
