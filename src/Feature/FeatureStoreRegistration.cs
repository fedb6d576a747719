namespace VALNEVIK.Huxley.UI.Model.Feature
{
    using VALNEVIK.Huxley.UI.API.Base;
    using System;

    /// <summary>
    /// Represents a registrations for a feature stores.
    /// </summary>
    public class FeatureStoreRegistration
    {
        /// <summary>
        /// Gets the key.
        /// </summary>
        public object Key
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the feature provider.
        /// </summary>
        public IFeatureProvider Provider
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the feature settings store.
        /// </summary>
        public IFeatureSettingsCompanyFileStore Store
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureStoreRegistration" /> class.
        /// </summary>
        /// <param name="key">The store key.</param>
        /// <param name="provider">The feature provider to use when retrieving features from other services.</param>
        /// <param name="store">The feature settings store.</param>
        public FeatureStoreRegistration(object key, IFeatureProvider provider, IFeatureSettingsCompanyFileStore store)
        {
            this.Key = key ?? throw new System.ArgumentNullException("key");
            this.Store = store ?? throw new System.ArgumentNullException("store");
            this.Provider = provider ?? throw new System.ArgumentNullException("provider");
        }
    }
}
