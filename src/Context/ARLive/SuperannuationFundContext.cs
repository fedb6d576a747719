/*
 * Loads superannuation fund containers through the container service and shares the fetched
 * product and electronic service address lists across the session. The first request asks the
 * service to include those lists and saves them in the session cache. Later requests skip them and
 * copy the cached lists into the returned container. ABN lookups are memoized per instance in a
 * dictionary, except throttled responses, which are fetched again on the next call.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Caching;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.Utilities.ARLive.ABN;

namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public class SuperannuationFundContext : UIContextBusinessContainer<ISuperannuationFundContainer, ISuperannuationFundContainerService>, ISuperannuationFundContext
    {
        /// <summary>
        /// The public constructor wires in the session-backed cache and the online validator; the
        /// internal one lets both be supplied directly.
        /// </summary>
        public SuperannuationFundContext(IUICompanyFile companyFile) : this(companyFile, new LiveServicesSessionCache(companyFile), new AbnOnLineValidator())
        {
        }
        private readonly Dictionary<string, AbnOnLineInformation> _abnOnLineInfomationCache = new Dictionary<string, AbnOnLineInformation>();
        private readonly IAbnOnLineValidator _abnOnLineValidator;

        internal SuperannuationFundContext(IUICompanyFile companyFile, ILiveServicesSessionCache superProductsStore, IAbnOnLineValidator abnOnLineValidator) : base(companyFile)
        {
            this.SuperProductsListStore = superProductsStore;
            this._abnOnLineValidator = abnOnLineValidator;
        }

        public ISuperannuationFundContainer GetContainerObject(int id)
        {
            // The flag is read once, before the service call, so the flag passed to the service
            // and the branch taken afterwards agree.
            bool loadSuperannuationProducts = !SuperProductsListStore.IsSuperannuationProductsLoaded;
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetCompositeObjectById(cacheState, id, loadSuperannuationProducts), false);
            return LoadSuperProductsIntoContainer(loadSuperannuationProducts);
        }

        public ISuperannuationFundContainer GetNewContainerObject()
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetCompositeObjectNewContainer(cacheState, !SuperProductsListStore.IsSuperannuationProductsLoaded), false);
            return LoadSuperProductsIntoContainer(!SuperProductsListStore.IsSuperannuationProductsLoaded);
        }

        protected override ISuperannuationFundContainer GetEmptyContainer()
        {
            return new SuperannuationFundContainer();
        }

        /// <summary>
        /// When loadSuperannuationProducts is true, the container's lists are saved to the session
        /// cache, or empty lists are saved if the container reports FailedToLoadSuperProducts.
        /// Otherwise the container is given the cached lists.
        /// </summary>
        private ISuperannuationFundContainer LoadSuperProductsIntoContainer(bool loadSuperannuationProducts)
        {
            // The parameterless overload comes from the base class; a null result raises
            // ObjectStoreError before any list is touched.
            ISuperannuationFundContainer container = this.GetContainerObject();
            if (container == null)
            {
                throw new HuxleyUIException(UIExceptionCode.ObjectStoreError);
            }
            if (loadSuperannuationProducts)
            {
                if (container.FailedToLoadSuperProducts == false)
                {
                    //Save in collection in session
                    SuperProductsListStore.SuperannuationProducts = container.SuperannuationProducts;
                    SuperProductsListStore.ElectronicServiceAddresses = container.ElectronicServiceAddresses;
                }
                else
                {
                    // Record the failure and save empty lists
                    FailedToLoadSuperProductsList = true;
                    // Storing empty lists keeps the getters from throwing, and since the lists are
                    // empty IsSuperannuationProductsLoaded stays false, so the next request
                    // retries the fetch.
                    SuperProductsListStore.SuperannuationProducts = Enumerable.Empty<ISuperannuationProduct>();
                    SuperProductsListStore.ElectronicServiceAddresses = Enumerable.Empty<IElectronicServiceAddress>();
                }
            }
            else
            {
                container.SuperannuationProducts = SuperProductsListStore.SuperannuationProducts;
                container.ElectronicServiceAddresses = SuperProductsListStore.ElectronicServiceAddresses;
            }
            return container;
        }

        public ILiveServicesSessionCache SuperProductsListStore { get; private set;}
        /// <summary>
        /// Set to true only in the failure branch above and never cleared by this class.
        /// </summary>
        public bool FailedToLoadSuperProductsList { get; private set; }

        public AbnOnLineInformation GetAbnOnLineInformation(string abn)
        {
            // Lookups lock on the dictionary, and the validator call runs inside the lock, so
            // lookups on one context run one at a time.
            lock (this._abnOnLineInfomationCache)
            {
                // abn must not be null, since the dictionary rejects a null key.
                if (this._abnOnLineInfomationCache.ContainsKey(abn))
                {
                    return this._abnOnLineInfomationCache[abn];
                }
                AbnOnLineInformation result = this._abnOnLineValidator.GetAbnOnLineInformation(abn);
                // Throttled results are returned but not stored, so the same ABN reaches the
                // validator again on the next call.
                if (result.Status != AbnOnLineStatus.Throttled)
                {
                    this._abnOnLineInfomationCache[abn] = result;
                }
                return result;
            }
        }
    }
}
