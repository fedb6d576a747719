/*
 * Convenience overloads that wrap a company file store and an inner feature provider in a
 * FeatureStoreRegistration and register it on a feature manager, or unregister it again. Each
 * registration uses the store object itself as its key, so the unregister overloads can pass that
 * same store. The provider is always wrapped in a FileFeatureProvider for
 * FeatureManager.DefaultFeatureFile, so a local .json file, when it exists, is read before the
 * inner provider is asked.
 */
using System;

namespace VALNEVIK.Huxley.UI.Model.Feature
{
    using VALNEVIK.Huxley.UI.Model.Caching;
    using VALNEVIK.Huxley.UI.API.Base;

    public static class FeatureManagerExtensions
    {
        public static void RegisterStore(this IFeatureManager manager, ICompanyFileStore store, IFeatureProvider provider)
        {
            if (store == null)
            {
                throw new System.ArgumentNullException("store");
            }

            // Adapts the raw store into a settings store, while the raw store stays the
            // registration key.
            var featureSettings = new FeatureSettingsCompanyFileStore(store);
            var fileFeatureProvider = new FileFeatureProvider(provider, FeatureManager.DefaultFeatureFile);

            manager.RegisterStore(new FeatureStoreRegistration(store, fileFeatureProvider, featureSettings));
        }

        public static void RegisterStore(this IFeatureManager manager, IFeatureSettingsCompanyFileStore store, IFeatureProvider provider)
        {
            if (store == null)
            {
                throw new System.ArgumentNullException("store");
            }

            var fileFeatureProvider = new FileFeatureProvider(provider, FeatureManager.DefaultFeatureFile);

            // Here the same object serves as both the key and the settings store.
            manager.RegisterStore(new FeatureStoreRegistration(store, fileFeatureProvider, store));
        }

        public static void UnregisterStore(this IFeatureManager manager, IFeatureSettingsCompanyFileStore store)
        {
            if (store == null)
            {
                throw new System.ArgumentNullException("store");
            }

            // Passes the store as the key, matching the key used when it was registered.
            manager.UnregisterStore(store);
        }


        public static void UnregisterStore(this IFeatureManager manager, ICompanyFileStore store)
        {
            if (store == null)
            {
                throw new System.ArgumentNullException("store");
            }

            // Same as above for a raw company file store, which was also the key at registration.
            manager.UnregisterStore(store);
        }
    }
}
