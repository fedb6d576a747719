/*
 * Checks a signed-in company file's lookup cache and its key-value store, then the file-backed
 * feature switch provider. RefreshCache fills the cache for the given sets and ClearCache empties
 * one set at a time. One test runs those calls on a background task while the test thread keeps
 * reading GetCacheState. FileFeatureProvider takes an inner provider and a path: it answers
 * switches found in a JSON file itself and passes every other name to the inner provider, which
 * records what it was asked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model;
using VALNEVIK.Huxley.UI.Model.Caching;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Feature;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    public class CacheTests
    {
        [Fact]
        public void LookupCacheFillsOnRefreshAnswersAndEmptiesOnClear()
        {
            var companyFile = Start.SignIn("Cache");

            // Only the Account set is refreshed; after that, TryGetLookupData reports it present
            // and GetCacheState lists an entry for it.
            companyFile.RefreshCache(new[] { SetType.Account });

            Assert.True(companyFile.TryGetLookupData<IAccountLookup>(out var accounts));
            Assert.NotEmpty(accounts);
            Assert.Contains(companyFile.GetCacheState(), state => state.SetType == SetType.Account);

            companyFile.ClearCache(SetType.Account);

            // After ClearCache the lookup is reported absent (false), not returned as an empty
            // list.
            Assert.False(companyFile.TryGetLookupData<IAccountLookup>(out _));

            // The background loader fills and clears sets while a screen reads the cache state.
            var loading = System.Threading.Tasks.Task.Run(() =>
            {
                // Three hundred rounds of refreshing three sets and clearing each one give the
                // reader many chances to meet the cache in the middle of a change.
                for (var i = 0; i < 300; i++)
                {
                    companyFile.RefreshCache(new[] { SetType.Account, SetType.CategoryItem, SetType.CurrencyItem });
                    companyFile.ClearCache(SetType.Account);
                    companyFile.ClearCache(SetType.CategoryItem);
                    companyFile.ClearCache(SetType.CurrencyItem);
                }
            });
            while (!loading.IsCompleted)
            {
                // The state read is discarded; this loop only has to keep running without throwing
                // while the sets change.
                companyFile.GetCacheState();
            }
            // Wait rethrows anything the background task threw, wrapped in an AggregateException,
            // so a failure in the loader fails the test.
            loading.Wait();
        }

        [Fact]
        public void CompanyFileStoreKeepsEachValueTypeApartAndClearsAKeyEverywhere()
        {
            var store = new CompanyFileStore();
            // One key holds a boolean and a string side by side, and each typed getter reads only
            // its own value.
            store.SetBoolean(StoreKeys.PayPurple, true);
            store.SetString(StoreKeys.PayPurple, "on");

            Assert.True(store.GetBoolean(StoreKeys.PayPurple, false));
            Assert.Equal("on", store.GetString(StoreKeys.PayPurple));
            // No int was stored under the key, so GetInt falls back to the given default of 7.
            Assert.Equal(7, store.GetInt(StoreKeys.PayPurple, 7));

            store.ClearKey(StoreKeys.PayPurple);

            // With no default given, the getters answer null once ClearKey has dropped the key for
            // every value type.
            Assert.Null(store.GetBoolean(StoreKeys.PayPurple));
            Assert.Null(store.GetString(StoreKeys.PayPurple));
            // SetObject refuses a MemoryStream with an ArgumentException.
            Assert.Throws<ArgumentException>(() => store.SetObject(StoreKeys.PayPurple, new MemoryStream()));
        }
    }

    public class FeatureSwitchTests
    {
        [Fact]
        public void ReadsSwitchesFromTheJsonFileAndAsksTheInnerProviderForTheRest()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
            // The file holds a JSON array of one switch, with its enabled flag and a settings
            // object.
            File.WriteAllText(file, "[{\"name\":\"arl-email-receipts\",\"isEnabled\":true,\"settings\":{\"limit\":5}}]");
            var inner = new InnerProvider();

            var provider = new FileFeatureProvider(inner, file);
            var settings = provider.Get("arl-email-receipts");

            // The enabled flag comes back under the key IsEnabled, alongside the switch's own
            // settings.
            Assert.Equal(true, settings["IsEnabled"]);
            // Convert.ToInt64 lets the check hold whatever numeric type the parsed 5 comes back
            // as.
            Assert.Equal(5L, Convert.ToInt64(settings["limit"]));
            Assert.Empty(inner.Asked);
            Assert.Null(provider.Get("arl-purple-pay"));
            // An unknown switch goes to the inner provider once, and the provider passes on its
            // null answer.
            Assert.Equal(new[] { "arl-purple-pay" }, inner.Asked);
        }

        [Fact]
        public void AnOrdinaryFileAndItsScreensAreNotReadOnly()
        {
            var companyFile = Start.SignIn("Writable");

            Assert.False(companyFile.IsReadOnly);
            Assert.False(((UIContext)companyFile.GetNewContext(UIViewType.Card)).IsReadOnly);
        }

        [Fact]
        public void LeavesAFileThatIsNotJsonToTheInnerProvider()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            // The content matches the JSON test, but with a .txt extension the provider stays
            // disabled, so even a switch named in the file is asked of the inner provider.
            File.WriteAllText(file, "[{\"name\":\"arl-email-receipts\",\"isEnabled\":true}]");
            var inner = new InnerProvider();

            var provider = new FileFeatureProvider(inner, file);

            Assert.False(provider.Enabled);
            Assert.Null(provider.Get("arl-email-receipts"));
            Assert.Equal(new[] { "arl-email-receipts" }, inner.Asked);
        }

        /// <summary>
        /// Answers null for every switch and records each name in order, so tests can tell which
        /// lookups fell through.
        /// </summary>
        private class InnerProvider : IFeatureProvider
        {
            public List<string> Asked { get; } = new List<string>();

            public IDictionary<string, object> Get(string feature, string clientIdentifier = null)
            {
                Asked.Add(feature);
                return null;
            }
        }
    }
}
