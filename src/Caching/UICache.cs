/*
 * Implements the client-side IDataCache on top of an ObjectCache. Single settings objects such as
 * accounting properties, company and preferences are stored under fixed SetType keys. Entity lists
 * are found by mapping the requested interface type to a SetType through SetTypeMap. Most mutating
 * calls raise OnCacheRefreshEvent so listeners can reload. The whole ObjectCache can be persisted
 * and restored through ICompanyFileCacheStorage, and a restored copy replaces the current one only
 * when it passes IsValid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Caching;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Services.CompanyFile;
using VALNEVIK.Huxley.API.Services.CompanyFile.ImportExport;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Caching
{
    /// <summary>
    /// Client side data cache.
    /// </summary>
    internal class UICache : IDataCache
    {
        /// <summary>
        /// Not readonly because LoadFromStorage swaps in the restored instance.
        /// </summary>
        private ObjectCache _cache;

        /// <summary>
        /// Event fires whenever the cache is cleared, cleared for refresh, or updated.
        /// </summary>
        public event EventHandler<CacheRefreshEventArgs> OnCacheRefreshEvent;
        
        /// <summary>
        /// Lookups use typeof(T) as an exact key, so the generic entity methods must be called with
        /// these interface types; a concrete class or a derived interface finds no entry and is
        /// treated as uncached.
        /// </summary>
        internal readonly Dictionary<Type, SetType> SetTypeMap = new Dictionary<Type, SetType>()
        {
            {typeof (ICategoryLookup), SetType.CategoryItem},
            {typeof (ICommentLookup), SetType.CommentItem},
            {typeof (IAccountLookup), SetType.Account},
            {typeof (ICardLookup), SetType.CardItemWithPriceLevels},
            {typeof (ICardAddressLookup), SetType.CardAddressItem},
            {typeof (ICustomerSellingDetailsLookup), SetType.CustomerSellingDetail},
            {typeof (ICustomerPaymentDetailsLookup), SetType.CustomerPaymentDetail},
            {typeof (ICustomerTermsLookup), SetType.CustomerTerms},
            {typeof (ISupplierBuyingDetailsLookup), SetType.SupplierBuyingDetail},
            {typeof (ICustomListValueLookup), SetType.CustomListValue},
            {typeof (IJobLookup), SetType.JobItem},
            {typeof (IPaymentMethodLookup), SetType.PaymentMethod},
            {typeof (IReferralSourceLookup), SetType.ReferralSource},
            {typeof (IShippingMethodLookup), SetType.ShippingMethod},
            {typeof (ITaxCodeLookup), SetType.TaxCode},
            {typeof (IUserLookup), SetType.User},
            {typeof (IPayrollCategoriesLookup), SetType.PayrollCategory},
            {typeof (ILocationLookup), SetType.Location},
            {typeof (IPriceLevelLookup), SetType.PriceLevelItem},
            {typeof (IItemLookup), SetType.ItemItem},
            {typeof (IPurchasedItemLookup), SetType.PurchasedItem},
            {typeof (IActivityLookup), SetType.ActivityItem},
            {typeof (IInvoiceLookup), SetType.InvoiceItem},
            {typeof (IItemActivityLookup), SetType.ItemActivityItem},
            {typeof (IBillLookup), SetType.BillItem},
            {typeof (ICurrencyLookup), SetType.CurrencyItem},
            {typeof (ICustomListLookup), SetType.CustomListItem},
            {typeof (ICustomFieldLookup), SetType.CustomFieldItem},
            {typeof (ISoldItemLookup), SetType.SoldItem},
            {typeof (ISoldItemPriceMatrixLineLookup), SetType.SoldItemPriceMatrixLine},
            {typeof (IEmploymentClassificationLookup), SetType.EmploymentClassificationItem},
            {typeof (IEmployeePayrollDetailsLookup), SetType.EmployeePayrollDetailsItem},
            {typeof (IInventoriedItemLookup), SetType.InventoriedItem},
            {typeof (IAccount), SetType.AccountSet},
            {typeof (ITaxCode), SetType.TaxCodeSet},
            {typeof (IPaymentMethod), SetType.PaymentMethodSet},
            {typeof (IWagesPayrollCategory), SetType.WagesPayrollCategory},
            {typeof (IEntitlementPayrollCategory), SetType.EntitlementPayrollCategory},
            {typeof (ITaxPayrollCategory), SetType.TaxPayrollCategory},
            {typeof (IDeductionPayrollCategory), SetType.DeductionPayrollCategory},
            {typeof (IExpensePayrollCategory), SetType.ExpensePayrollCategory},
            {typeof (ISuperannuationDeductionBeforeTaxPayrollCategory), SetType.SuperannuationDeductionBeforeTaxPayrollCategory},
            {typeof (ISuperannuationDeductionAfterTaxPayrollCategory), SetType.SuperannuationDeductionAfterTaxPayrollCategory},
            {typeof (ISuperannuationExpensePayrollCategory), SetType.SuperannuationExpensePayrollCategory},
            {typeof (ICurrency), SetType.CurrencySetSet},
            {typeof (ICashPaymentCardExtras), SetType.CashPaymentItem},
            {typeof (ICustomersWithQuotesAndOrdersLookup), SetType.CustomerWithQuotesOrdersItem}
        };

        internal static readonly HashSet<SetType>[] SetTypeGroups = {
            new HashSet<SetType>()
            {
                SetType.CardItemWithPriceLevels,
                SetType.CardAddressItem,
                SetType.EmployeePayrollDetailsItem
            }
        };

        public UICache()
        {
            _cache = new ObjectCache();
        }
        
        /// <summary>
        /// Retrieves the accounting properties from the cache.
        /// </summary>
        public IAccountingProperties GetAccountingProperties()
        {
            // Returns null when the accounting properties have not been added yet.
            return this._cache.GetVersion<IAccountingProperties>(SetType.AccountingProperties);
        }

        /// <summary>
        /// Adds the accounting properties to the cache.
        /// </summary>
        /// <param name="accountingProperties">Accounting properties.</param>
        public void Add(IAccountingProperties accountingProperties)
        {
            _cache.Add(SetType.AccountingProperties, accountingProperties);
            
            FireCacheRefreshEvent(CacheRefreshEventArgs.ForUpdate(SetType.AccountingProperties));
        }

        /// <summary>
        /// Retrieves the user preferences from the cache.
        /// </summary>
        public IUserPreferences GetUserPreferences()
        {
            return this._cache.GetVersion<IUserPreferences>(SetType.UserPreferences);
        }

        /// <summary>
        /// Adds the user preferences to the cache.
        /// </summary>
        /// <param name="userPreferences">User preferences.</param>
        public void Add(IUserPreferences userPreferences)
        {
            _cache.Add(SetType.UserPreferences, userPreferences);
            
            FireCacheRefreshEvent(CacheRefreshEventArgs.ForUpdate(SetType.UserPreferences));
        }

        /// <summary>
        /// Retrieves the company from the cache.
        /// </summary>
        public ICompany GetCompany()
        {
            return this._cache.GetVersion<ICompany>(SetType.Company);
        }

        /// <summary>
        /// Adds the company to the cache.
        /// </summary>
        /// <param name="company">Company.</param>
        public void Add(ICompany company)
        {
            _cache.Add(SetType.Company, company);
            
            FireCacheRefreshEvent(CacheRefreshEventArgs.ForUpdate(SetType.Company));
        }

        /// <summary>
        /// Retrieves the company preferences from the cache.
        /// </summary>
        public IIntCompanyPreferences GetCompanyPreferences()
        {
            return this._cache.GetVersion<IIntCompanyPreferences>(SetType.CompanyPreference);
        }

        /// <summary>
        /// Adds the company preferences to the cache.
        /// </summary>
        /// <param name="companyPreferences">Company preferences.</param>
        public void Add(ICompanyPreferences companyPreferences)
        {
            // The as-cast yields null when the argument is not an IIntCompanyPreferences;
            // ObjectCache.Add then ignores it and keeps the old value, but the update event is
            // still raised.
            _cache.Add(SetType.CompanyPreference, companyPreferences as IIntCompanyPreferences);
            
            FireCacheRefreshEvent(CacheRefreshEventArgs.ForUpdate(SetType.CompanyPreference));
        }

        /// <summary>
        /// Retrieves the company settings from the cache.
        /// </summary>
        public IIntCompanySettings GetCompanySettings()
        {
            return this._cache.GetVersion<IIntCompanySettings>(SetType.CompanySettings);
        }

        /// <summary>
        /// Adds the company settings to the cache.
        /// </summary>
        /// <param name="companySettings">Company settings.</param>
        public void Add(ICompanySettings companySettings)
        {
            // As with company preferences, a value that is not IIntCompanySettings becomes null
            // here and leaves the cached settings unchanged, yet listeners are still notified.
            _cache.Add(SetType.CompanySettings, companySettings as IIntCompanySettings);
            
            FireCacheRefreshEvent(CacheRefreshEventArgs.ForUpdate(SetType.CompanySettings));
        }

        /// <summary>
        /// Retrieves the default accounts from the cache.
        /// </summary>
        public IEnumerable<IDefaultAccountSetting> GetDefaultAccounts()
        {
            return this._cache.GetVersions<IDefaultAccountSetting>(SetType.DefaultAccount);
        }

        /// <summary>
        /// Adds the default accounts to the cache.
        /// </summary>
        /// <param name="defaultAccounts">Default accounts.</param>
        public void Add(IEnumerable<IDefaultAccountSetting> defaultAccounts)
        {
            // Stored as an array of IDefaultAccountSetting, which GetDefaultAccounts casts back to
            // IEnumerable<IDefaultAccountSetting>.
            _cache.Add(SetType.DefaultAccount, defaultAccounts);
            
            FireCacheRefreshEvent(CacheRefreshEventArgs.ForUpdate(SetType.DefaultAccount));
        }
        
        /// <summary>
        /// clear the data of the defined type, so data can be reloaded from the backend.
        /// </summary>
        public void Clear(SetType key)
        {
            // Removing a key that is not cached does nothing, but the update event below is still
            // raised for it.
            _cache.Remove(key);
            
            FireCacheRefreshEvent(CacheRefreshEventArgs.ForUpdate(key));
        }
        
        /// <summary>
        /// Returns a snapshot list of per-set versions, so later adds do not change what the caller
        /// holds.
        /// </summary>
        public IEnumerable<IObjectSetVersion> GetState()
        {
            return _cache.GetState();
        }

        /// <summary>
        /// Adds the specified entities to the data cache.
        /// </summary>
        /// <param name="key">Cache key.</param>
        /// <param name="data">Data.</param>        
        public void Add(SetType key, IEnumerable<IEntity> data, ObjectSetDetails setDetails = null)
        {
            // When setDetails marks a delta update, data is merged into the cached set instead of
            // replacing it.
            _cache.Add(key, data, setDetails);
            
            FireCacheRefreshEvent(CacheRefreshEventArgs.ForUpdate(key));
        }

        /// <summary>
        /// try find the set of entities having the same type as the generic type from the data cache.
        /// </summary>
        public bool TryGetData<T>(out IEnumerable<T> data)
            where T : class, IEntity
        {
            // GetItemList returns null both for an unmapped type and for a set that is not loaded;
            // either case ends up as an empty sequence and false.
            data = GetItemList<T>();
            if (data != null)
                return true;

            data = Enumerable.Empty<T>();
            return false;
        }
        
        /// <summary>
        /// find a object having same type as generic type T from the data cache.
        /// </summary>
        public bool TryGetObject<T>(int id, out T instance) where T : class, IEntity
        {
            // The instance is null, and the method returns false, when T is unmapped, the set is
            // not loaded, or no entity has this Id, because FirstOrDefault then yields a default
            // pair whose Value is null.
            var map = GetItemMap<T>();
            instance = map?.FirstOrDefault(a => a.Key == id).Value;
            return instance != null;
        }

        /// <summary>
        /// Persists the cache to some backing storage.
        /// </summary>
        public void SaveToStorage(ICompanyFileCacheStorage cacheStorage)
        {
            // Hands the whole ObjectCache, versions included, to the storage to serialize.
            cacheStorage.Persist(this._cache);
        }

        /// <summary>
        /// Loads the cache from some backing storage.
        /// </summary>
        public bool LoadFromStorage(ICompanyFileCacheStorage cacheStorage)
        {
            var loaded = false;

            var cached = cacheStorage.Restore();
            // A missing cache, or one written under another compatibility level, leaves the
            // current in-memory cache in place.
            if(cached != null && cached.IsValid())
            {
                this._cache = cached;
                loaded = true;
            }

            // Raised whether or not anything was loaded, so listeners re-read in both cases.
            FireCacheRefreshEvent(CacheRefreshEventArgs.ForRefresh());
            
            return loaded;
        }
        
        /// <summary>Clears the cached data for the specified type.</summary>
        public void ClearCache<T>() where T : class, IEntity
        {
            // A type with no SetTypeMap entry has nothing to clear, so no event is raised.
            var key = FindType<T>();
            if (key == null)
                return;

            this._cache.Remove(key.Value);
            FireCacheRefreshEvent(CacheRefreshEventArgs.ForUpdate(key.Value));
        }

        public IEnumerable<T> GetItemList<T>() where T : class, IEntity
        {
            var key = FindType<T>();
            if (key == null)
                return null;

            // OfType keeps only entities of type T, and ToList hands back a new list so callers
            // cannot change the stored array.
            var cache = _cache.GetEntities<IEnumerable<IEntity>>(key.Value);
            if (cache != null)
                return cache.OfType<T>().ToList();
            else 
                return null;
        }

        public IDictionary<int, T> GetItemMap<T>() where T : class, IEntity
        {
            var key = FindType<T>();
            if ((key == null))
                return null;
            
            var cache = _cache.GetEntities<IEnumerable<IEntity>>(key.Value);
            if (cache != null)
                return cache.OfType<T>().ToDictionary(a => a.Id, a => a);
            else 
                return null;
            
            
        }

        /// <summary>
        /// Replaces any cached entity with the same Id and appends the item at the end. For
        /// example, cached Ids 1, 2, 3 plus an item with Id 2 give 1, 3, 2. The set is then stored
        /// again as a full replacement, which recomputes its version, and no refresh event is
        /// raised.
        /// </summary>
        public void AddOrUpdateItem<T>(T item) where T : class, IEntity
        {
            var key = FindType<T>();
            if (key == null)
                return;

            var cache = _cache.GetEntities<IEnumerable<IEntity>>(key.Value);
            // When the set is not loaded yet, the new list holds only this item.
            var cacheList = cache == null ? 
                Enumerable.Empty<IEntity>().ToList() : cache.ToList();
            cacheList.RemoveAll(a => item != null && a != null && a.Id == item.Id);
            cacheList.Add(item);
            
            // A null setDetails means a full replace, so the merged list is not merged a second
            // time with the old contents.
            _cache.Add(key.Value, cacheList, null);
        }

        public SetType? FindType<T>()
            where T : class, IEntity
        {
            var type = typeof(T);
            // Returns null rather than throwing for types without a mapping; every generic caller
            // above treats null as "not cacheable".
            if (!SetTypeMap.ContainsKey(type))
                return null;
            
            return SetTypeMap[type];
        }

        protected virtual void FireCacheRefreshEvent(CacheRefreshEventArgs e)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null handler to invoke.
            var handler = OnCacheRefreshEvent;
            if(handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Retrieves the company send email profile from the cache.
        /// </summary>
        public ICompanySendEmailProfile GetCompanySendEmailProfile()
        {
            return this._cache.GetVersion<ICompanySendEmailProfile>(SetType.CompanySendEmailProfile);
        }

        /// <summary>
        /// Adds the company mail profile to the cache.
        /// </summary>
        /// <param name="companySendEmailProfile">Company send email profile.</param>
        public void Add(ICompanySendEmailProfile companySendEmailProfile)
        {
            _cache.Add(SetType.CompanySendEmailProfile, companySendEmailProfile);

            FireCacheRefreshEvent(CacheRefreshEventArgs.ForUpdate(SetType.CompanySendEmailProfile));
        }

        public void Clear()
        {
            // Empties every set without raising OnCacheRefreshEvent, unlike Clear(SetType) and
            // ClearCache.
            _cache.ClearAll();
        }
    }
}
