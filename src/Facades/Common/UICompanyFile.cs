/*
 * Adapts a company-file business object for the UI layer, handling login state, an in-memory data
 * cache backed by storage, per-type business rules, data from external services and the file's
 * close and cleanup lifecycle. Most properties read the business object through
 * DecoratorSiteExecutor with the current Context, and faults raised by that Context go first to
 * subscribers and then to a file-locked retry step. Each login attempt sets the login flag and
 * clears UICache, LoadCacheFile works only after a successful login, and Logout saves the cache
 * before logging out. Settings, lookup and reference data are injected into UICache and read back
 * wrapped as UI objects. Setting a Context builds a cache fed by the online-payments and
 * invoice-controls services, and Cleanup releases it along with the rest of the state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.MerchantConfig;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.OnlinePayments;
using VALNEVIK.Huxley.API.Security.Licensing;
using VALNEVIK.Huxley.API.Services.CompanyFile.ImportExport;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Decorators;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Model.Caching;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base.Facades.SecureInvoice;
using VALNEVIK.Huxley.UI.Model.Facades.Company;
using VALNEVIK.Huxley.UI.Model.Facades.Setup;
using VALNEVIK.Huxley.UI.Model.Facades.Users;
using VALNEVIK.Huxley.UI.Model.Feature;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Extensions;
using VALNEVIK.Huxley.Utilities.OAuth;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    public class UICompanyFile : UIObject<IIntCompanyFile>, IUICompanyFile, IOAuthResultProvider
    {
        /// <summary>
        /// Set only by ExecuteLogin and Logout, and checked by LoadCacheFile, so the cache file is
        /// never loaded for a file with no logged-in user.
        /// </summary>
        private bool _isLoggedIn;
        /// <summary>
        /// Rules registered per UI object type; GetObjectRules also merges in the rules of every
        /// registered subclass of the type asked for.
        /// </summary>
        private readonly ConcurrentDictionary<Type, IEnumerable<IUIBusinessRuleDescriptor>> _objectRules = new ConcurrentDictionary<Type, IEnumerable<IUIBusinessRuleDescriptor>>();

        private readonly UICache _cache;
        /// <summary>
        /// Holds OAuth results per resource for this company file, behind the IOAuthResultProvider
        /// methods near the end of the class.
        /// </summary>
        private readonly ICompanyFileAuthenticationCache _authenticationResults = new CompanyFileAuthenticationCache();
        private readonly ICompanyFileStore _session;
        private readonly ICompanyFileCacheStorage _cacheStorage;
        private readonly IFeatureManager _featureManager;
        /// <summary>
        /// UI wrapper for the current user, reused across CurrentUser reads and rebuilt only when
        /// the underlying user object changes.
        /// </summary>
        private UIUser _currentUser;
        private IUIApplication _application;
        /// <summary>
        /// UI wrapper built on the first Licence read and kept until RefreshLicence or Cleanup
        /// drops it.
        /// </summary>
        private IUICompanyFileLicence _licence;
        /// <summary>
        /// Callback stored by SetCacheResetAction and run by ResetCachePollCycle; this class does
        /// nothing else with it.
        /// </summary>
        private Action _cacheResetAction;
        /// <summary>
        /// Registration on the application's token that cancels the company token source; disposed
        /// in Cleanup, and disposing a default registration does nothing.
        /// </summary>
        private CancellationTokenRegistration _appRegistrationCancelToken;
        /// <summary>
        /// Created lazily by the CancellationTokenSource property, then disposed and set to null in
        /// Cleanup, so a later read creates a new one.
        /// </summary>
        private CancellationTokenSource _companyCancellationTokenSource;

        /// <summary>
        /// Uses the default session store, a cache storage built for this company file and the
        /// current feature manager.
        /// </summary>
        public UICompanyFile(IIntCompanyFile companyFile)
            : this(companyFile, new CompanyFileStore(), new CompanyFileCacheStorage(companyFile),
                FeatureManager.Current)
        {
        }

        /// <summary>
        /// Takes its collaborators as parameters so that other implementations can be passed in.
        /// </summary>
        internal UICompanyFile(IIntCompanyFile companyFile,
            ICompanyFileStore session,
            ICompanyFileCacheStorage companyFileCacheStorage,
            IFeatureManager featureManager)
            : base(companyFile)
        {
            _cache = new UICache();
            _session = session;
            _cacheStorage = companyFileCacheStorage;
            _featureManager = featureManager;

            // Registers the session store with the feature manager for the life of the file; Close
            // unregisters it from FeatureManager.Current.
            _featureManager.RegisterStore(_session,
                new NewStackFeatureProvider(this));
        }

        /// <summary>
        /// Hooks the Context fault event and builds the external-services cache each time a
        /// non-null Context is set; Cleanup unhooks the event.
        /// </summary>
        protected override void OnAfterSetContext()
        {
            base.OnAfterSetContext();
            if (Context != null)
            {
                Context.OnDecoratorFault += Context_OnDecoratorFault;
                // Replaces any earlier external-services cache, so values fetched under a previous
                // Context are dropped.
                InitializeExternalServicesDataCache();
            }
        }

        private void Context_OnDecoratorFault(object sender, DecoratorFaultArgs e)
        {
            InvokeOnContextDecoratorFault(sender, e);
        }

        /// <summary>
        /// Passes subscriptions straight to the UICache event, so handlers are attached to the
        /// cache rather than stored on this object.
        /// </summary>
        public event EventHandler<CacheRefreshEventArgs> OnCacheRefreshEvent
        {
            add { _cache.OnCacheRefreshEvent += value; }
            remove { _cache.OnCacheRefreshEvent -= value; }
        }

        public event EventHandler<DecoratorFaultArgs> OnContextDecoratorFault;

        public IDataCache Cache
        {
            get { return _cache; }
        }

        /// <summary>
        /// Subscribers can set the continuation action before the file-locked handling below runs;
        /// that handling acts only if they leave it at Continue.
        /// </summary>
        private void InvokeOnContextDecoratorFault(object sender, DecoratorFaultArgs e)
        {
            var handler = OnContextDecoratorFault;
            if (handler != null)
            {
                handler(sender, e);
            }

            // File-locked faults are retried automatically three times: with RetryAttempts at 0, 1
            // or 2 the thread waits one second and retries, and from 3 onward the user chooses
            // between Retry and Cancel.
            if (e.ContinuationAction == DecoratorFaultContinuationAction.Continue && e.Exception is FileLockedException)
            {
                if (e.RetryAttempts < 3)
                {
                    // Blocks the calling thread for one second before each automatic retry.
                    Thread.Sleep(1000);
                    e.ContinuationAction = DecoratorFaultContinuationAction.Retry;
                }
                else
                {
                    var result = MessageBoxAlert.Show(MessageBoxAlertType.Forbidden, Languages.FileLockedMessage,
                        Languages.Generic_UnableToPerformThisAction, MessageBoxAlertButtons.RetryCancel);

                    // Cancel leaves the action at Continue, so the fault is passed on unchanged.
                    if (result == DialogResult.Retry)
                    {
                        e.ContinuationAction = DecoratorFaultContinuationAction.Retry;
                    }
                }
            }
        }

        public Guid Id
        {
            // Read through DecoratorSiteExecutor with the current Context, like most properties
            // here; CreationFileId and the two local-access flags below read the business object
            // directly.
            get { return DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject, x => x.Id, Context); }
        }

        /// <summary>
        /// Set only by LoadCacheFile; after it becomes true, later calls return true without
        /// reading storage again.
        /// </summary>
        public bool CacheFileWasLoaded { get; private set; }

        public Guid CreationFileId
        {
            get { return BusinessObject.GetCreationFileId(ServerLocatorPort); }
        }

        public IUIUser CurrentUser
        {
            // Keeps one UIUser wrapper in sync with the business object's user entitlements on
            // each read: no container clears it, the first container builds it, and a different
            // user object is injected into the wrapper with its entitlements replaced.
            get
            {
                var userEntitlementContainer = DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject,
                    x => x.UserEntitlements,
                    Context);

                if (userEntitlementContainer == null)
                {
                    _currentUser = null;
                }
                else if (_currentUser == null)
                {
                    _currentUser = BuildUIObject<IUser, UIUser>(userEntitlementContainer.User);
                    _currentUser.Entitlements.AddRange(userEntitlementContainer.Entitlements);
                }
                else if (_currentUser.BusinessObject != userEntitlementContainer.User)
                {
                    _currentUser.InjectBusinessObject(userEntitlementContainer.User);
                    // Clears the previous user's entitlements before adding the new ones, so they
                    // are not merged.
                    _currentUser.Entitlements.Clear();
                    _currentUser.Entitlements.AddRange(userEntitlementContainer.Entitlements);
                }

                return _currentUser;
            }
        }

        public IUIApplication Application
        {
            // Throws when read before Application has been set, instead of returning null.
            get
            {
                if (_application == null)
                {
                    throw new InvalidOperationException("Application is null - it should have been set immediately " +
                                                        "after creating a UICompanyFile.");
                }
                return _application;
            }
            internal set { _application = value; }
        }

        public IUICompanyFileLicence Licence
        {
            // Fetches the licence from the business object on every read, but the wrapper is built
            // only from the first fetch and reused after that.
            get
            {
                var licence =
                    DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject, x => x.Licence, Context);

                return _licence ?? (_licence = BuildUIObject<ICompanyFileLicence, UICompanyFileLicence>(licence));
            }
        }

        public IConnection Connection
        {
            get { return DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject, x => x.Connection, Context); }
        }

        public string LibraryPath
        {
            get { return Connection.LibraryPath; }
        }

        public IBRVPolicy BRVPolicy
        {
            get { return DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject, x => x.BRVPolicy, Context); }
        }

        public IUIProductProfile ProductProfile
        {
            get
            {
                // Builds a new wrapper with BuildUIObject on every read, unlike Licence, which
                // keeps its wrapper.
                var productProfile = DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject, x => x.ProductProfile,
                    Context);

                return BuildUIObject<IProductProfile, UIProductProfile>(productProfile);
            }
        }

        public ICulture Culture
        {
            get { return DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject, x => x.Culture, Context); }
        }

        public bool CanPerformAbnValidation { get; set; }

        public Guid? LoginSessionId
        {
            get { return DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject, x => x.LoginSessionId, Context); }
        }

        public IUIOnlineRegistration OnlineRegistration
        {
            get
            {
                // Null until a Context has been set, because the external-services cache is built
                // in OnAfterSetContext.
                return ExternalServicesDataCache
                    ?.Get<UIOnlineRegistration>(ExternalServicesDataType.OnlinePaymentStatus);
            }
        }

        public CustomerPaymentSurchargingRegistrationStatus CustomerPaymentSurchargingRegistrationStatus
        {
            get
            {
                return GetCustomerPaymentSurchargingRegistrationStatus();
            }
        }

        /// <summary>
        /// Surcharging status counts only while online payments are Approved or Applied; a missing
        /// registration or any other status gives None. For example, Approved with toggle X returns
        /// X, and NotRegistered returns None.
        /// </summary>
        private CustomerPaymentSurchargingRegistrationStatus GetCustomerPaymentSurchargingRegistrationStatus()
        {
            var onlineRegistration = OnlineRegistration;
            if (onlineRegistration == null)
            {
                return CustomerPaymentSurchargingRegistrationStatus.None;
            }

            switch (onlineRegistration.OnlinePaymentsRegistrationStatus)
            {
                case OnlinePaymentsRegistrationStatus.Approved:
                case OnlinePaymentsRegistrationStatus.Applied:
                    return onlineRegistration.OipSurchargeToggle;
                default:
                    return CustomerPaymentSurchargingRegistrationStatus.None;
            }
        }

        /// <summary>
        /// Clears the flag before the attempt so that a failed or throwing login never leaves an
        /// earlier true value; the cache is cleared only if the call returns, so data from the
        /// previous user is dropped.
        /// </summary>
        private void ExecuteLogin(Func<bool> executeLogin)
        {
            _isLoggedIn = false;
            _isLoggedIn = executeLogin();
            _cache.Clear();
        }

        /// <summary>
        /// Loads the cache file once after login, and returns false whenever no user is logged in.
        /// </summary>
        public bool LoadCacheFile()
        {
            if (_isLoggedIn)
            {
                if (!CacheFileWasLoaded)
                {
                    CacheFileWasLoaded = _cache.LoadFromStorage(_cacheStorage);
                }
                return CacheFileWasLoaded;
            }
            return false;
        }

        public bool Login(string userName, string password)
        {
            // Each login overload passes its business-object call to ExecuteLogin and returns the
            // flag that call set.
            ExecuteLogin(() => DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject, x => x.Login(userName, password),
                Context));
            return _isLoggedIn;
        }

        public bool Login(string mydotUsername)
        {
            ExecuteLogin(() => DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject, x => x.Login(mydotUsername),
                Context));
            return _isLoggedIn;
        }

        public bool LoginAndLinkMydot(string userName, string password, string mydotUsername)
        {
            ExecuteLogin(() => DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject,
                x => x.LoginAndLinkMydot(userName, password, mydotUsername), Context));
            return _isLoggedIn;
        }

        /// <summary>
        /// Saves the cache before the business-object logout, and the finally block clears the
        /// login flag even if saving or logging out throws.
        /// </summary>
        public void Logout()
        {
            try
            {
                SaveCacheToStorage();
                DecoratorSiteExecutor.ExecuteVoidReturn(BusinessObject, x => x.Logout(), Context);
            }
            finally
            {
                _isLoggedIn = false;
            }
        }

        public string DataFilePath { get; set; }

        public void InjectServerLocatorPort(int serverLocatorPort)
        {
            ServerLocatorPort = serverLocatorPort;
        }

        public int ServerLocatorPort { get; internal set; }

        public IBackupManager BackupManager
        {
            get { return DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject, x => x.BackupManager, Context); }
        }

        public bool IsConnectionToLocalServer
        {
            get { return BusinessObject.IsConnectionToLocalServer; }
        }

        public bool IsLocalFileAccess
        {
            get { return BusinessObject.ServiceContext is LocalServiceContext; }
        }

        /// <summary>
        /// Maps the view type to a context type and creates it with this company file as the only
        /// constructor argument, raising separate errors for a missing mapping and for a type that
        /// is not an IUIContext.
        /// </summary>
        public IUIContext GetNewContext(UIViewType viewType)
        {
            var contextType = UIContextMapping.GetContextType(viewType);
            if (contextType == null)
            {
                throw new HuxleyUIException(UIExceptionCode.ContextTypeMappingNotFound);
            }

            if (Factory.CreateInstance(contextType, new object[] {this}) is IUIContext newContext)
            {
                return newContext;
            }

            throw new HuxleyUIException(UIExceptionCode.ContextTypeIncompatibleWithGivenViewType);
        }

        /// <summary>
        /// Hands service creation to the Application with this company file as the target.
        /// </summary>
        public IServiceBase CreateService(Type typeOfService)
        {
            if (Application == null)
            {
                return null;
            }

            return Application.CreateService(typeOfService, this);
        }

        public TService CreateService<TService>()
            where TService : class, IServiceBase
        {
            if (Application == null)
            {
                return default;
            }

            return Application.CreateService<TService>(this);
        }

        /// <summary>
        /// A null type is ignored, and removing a type that was never registered has no effect.
        /// </summary>
        public void ClearObjectRules(Type uiObjectType)
        {
            if (uiObjectType == null)
            {
                return;
            }

            _objectRules.TryRemove(uiObjectType, out _);
        }

        /// <summary>
        /// Returns the type's own rules followed by the rules of every registered subclass. For
        /// example, with rules for Base and Derived, GetObjectRules(Base) returns both sets and
        /// GetObjectRules(Derived) returns only Derived's. It returns null, not an empty list, when
        /// the type itself has no entry, even if its subclasses do.
        /// </summary>
        public IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules(Type uiObjectType)
        {
            if (_objectRules.TryGetValue(uiObjectType, out var uiRules))
            {
                // Copies the rules into a new list so that adding subclass rules never changes the
                // stored sequence.
                var rules = uiRules.ToList();
                var subRules = _objectRules.Keys.Where(x => x != uiObjectType && x.IsSubclassOf(uiObjectType)).ToList();
                foreach (var sr in subRules)
                {
                    if (_objectRules.TryGetValue(sr, out var subs))
                    {
                        rules.AddRange(subs);
                    }
                }

                return rules;
            }

            return null;
        }

        /// <summary>
        /// Null rule sets are ignored, and TryAdd keeps the first set registered for a type;
        /// ClearObjectRules must run before a type can be given new rules.
        /// </summary>
        public void SetObjectRules(Type uiObjectType, IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            if (uiRules == null)
            {
                return;
            }

            _objectRules.TryAdd(uiObjectType, uiRules);
        }

        /// <summary>
        /// Releases the cancellation state, clears five lookup caches, drops the external cache and
        /// the user and licence wrappers, unhooks the fault event, and only then disposes the
        /// business object and runs the base cleanup.
        /// </summary>
        public override void Cleanup()
        {
            if (_companyCancellationTokenSource != null)
            {
                _companyCancellationTokenSource.Dispose();
            }

            _companyCancellationTokenSource = null;
            _appRegistrationCancelToken.Dispose();
            ClearCache(SetType.SalesPerson);
            ClearCache(SetType.ProductionType);
            ClearCache(SetType.PaymentTransaction);
            ClearCache(SetType.ReversalReason);
            ClearCache(SetType.ElectronicBanking);
            ExternalServicesDataCache = null;

            if (_currentUser != null)
            {
                _currentUser.Cleanup();
                _currentUser = null;
            }

            if (_licence != null)
            {
                _licence.Cleanup();
                _licence = null;
            }

            if (Context != null)
            {
                Context.OnDecoratorFault -= Context_OnDecoratorFault;
            }

            OnContextDecoratorFault = null;

            _application = null;
            BusinessObject.Dispose();
            base.Cleanup();
        }

        /// <summary>
        /// Drops the cached wrapper first so that the next Licence read builds a new one from the
        /// refreshed business object; LicenceChanged is raised only after the refresh returns.
        /// </summary>
        public void RefreshLicence()
        {
            if (_licence != null)
            {
                _licence.Cleanup();
                _licence = null;
            }

            DecoratorSiteExecutor.ExecuteVoidReturn(BusinessObject, x => x.RefreshLicence(), Context);

            if (LicenceChanged != null)
            {
                LicenceChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler LicenceChanged;

        public ICompanyFileStore SessionStore
        {
            get { return _session; }
        }

        public bool ProxyServiceRequired
        {
            get { return DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject, x => x.ProxyServiceRequired, Context); }
        }

        public bool IsOnlineFile
        {
            get { return DecoratorSiteExecutor.ExecuteWithReturn(BusinessObject, x => x.IsOnlineFile, Context); }
        }

        public IAccountingProperties AccountingProperties
        {
            // Reads from the cache, so it returns only what InjectAccountingProperties or a cache
            // load has stored.
            get { return _cache.GetAccountingProperties(); }
        }

        public void InjectAccountingProperties(IAccountingProperties accountingProperties)
        {
            _cache.Add(accountingProperties);
        }

        /// <summary>
        /// Returns null unless cached preferences exist, a user is logged in and the preferences'
        /// UserRecordId matches that user's Id, so one user's preferences are never shown to
        /// another.
        /// </summary>
        public IUIUserPreferences UserPreferences
        {
            get
            {
                var currentUser = CurrentUser;
                var intUserPreferences = _cache.GetUserPreferences();

                if (intUserPreferences == null
                    || currentUser == null
                    || intUserPreferences.UserRecordId != currentUser.Id)
                {
                    return null;
                }

                return BuildUIObject<IUserPreferences, UIUserPreferences>(intUserPreferences);
            }
        }

        public void InjectUserPreferences(IUserPreferences userPreferences)
        {
            _cache.Add(userPreferences);
        }

        public IUICompanyRecord Company
        {
            get { return BuildUIObject<ICompany, UICompany>(_cache.GetCompany()); }
        }

        public void InjectCompany(ICompany company)
        {
            _cache.Add(company);
        }

        public IUICompanyPreferences Preferences
        {
            get { return BuildUIObject<IIntCompanyPreferences, UICompanyPreferences>(_cache.GetCompanyPreferences()); }
        }

        /// <summary>
        /// The "as" cast passes null to the cache when the object does not implement the internal
        /// preferences interface; InjectCompanySettings below works the same way.
        /// </summary>
        public void InjectCompanyPreferences(ICompanyPreferences companyPreferences)
        {
            _cache.Add(companyPreferences as IIntCompanyPreferences);
        }

        public IUICompanySettings Settings
        {
            get { return BuildUIObject<IIntCompanySettings, UICompanySettings>(_cache.GetCompanySettings()); }
        }

        public void InjectCompanySettings(ICompanySettings companySettings)
        {
            _cache.Add(companySettings as IIntCompanySettings);
        }

        /// <summary>
        /// Treats a missing list and an empty list alike, returning null for both, and otherwise
        /// returns a list of new UI wrappers.
        /// </summary>
        public IEnumerable<IUIDefaultAccount> DefaultAccounts
        {
            get
            {
                var defaultAccounts = _cache.GetDefaultAccounts();
                if (defaultAccounts == null)
                {
                    return null;
                }

                var defaultAccountList = defaultAccounts.ToList();
                if (!defaultAccountList.Any())
                {
                    return null;
                }

                return defaultAccountList.Select(BuildUIObject<IDefaultAccountSetting, UIDefaultAccount>).ToList();
            }
        }

        public void InjectDefaultAccounts(IEnumerable<IDefaultAccountSetting> defaultAccounts)
        {
            _cache.Add(defaultAccounts);
        }

        public void InjectLookupData(SetType setType,
            IEnumerable<ILookupKey> lookupData,
            ObjectSetDetails setDetails)
        {
            _cache.Add(setType, lookupData, setDetails);
        }

        /// <summary>
        /// Lookup and reference data are added with their set type and details, and read back by
        /// element type or by integer id.
        /// </summary>
        public bool TryGetLookupData<TLookupData>(out IEnumerable<TLookupData> lookupData)
            where TLookupData : class, ILookupKey
        {
            return _cache.TryGetData(out lookupData);
        }

        public bool TryGetLookupObject<TLookupType>(int id, out TLookupType lookupObject)
            where TLookupType : class, ILookupKey
        {
            return _cache.TryGetObject(id, out lookupObject);
        }

        public void InjectReferenceData(SetType setType,
            IEnumerable<IBusinessObject> referenceData,
            ObjectSetDetails setDetails)
        {
            _cache.Add(setType, referenceData, setDetails);
        }

        public bool TryGetReferenceObject<TReferenceType>(int id, out TReferenceType referenceObject)
            where TReferenceType : class, IBusinessObject
        {
            return _cache.TryGetObject(id, out referenceObject);
        }

        public void ClearReferenceDataCache<TReferenceData>()
            where TReferenceData : class, IBusinessObject
        {
            _cache.ClearCache<TReferenceData>();
        }

        public IDictionary<int, T> GetCachedItemMap<T>()
            where T : class, IEntity
        {
            return _cache.GetItemMap<T>();
        }

        public void SetCacheResetAction(Action action)
        {
            _cacheResetAction = action;
        }

        /// <summary>
        /// Does nothing until SetCacheResetAction has supplied a callback.
        /// </summary>
        public void ResetCachePollCycle()
        {
            _cacheResetAction?.Invoke();
        }

        public IEnumerable<IObjectSetVersion> GetCacheState()
        {
            return _cache.GetState();
        }

        /// <summary>
        /// Builds the set versions to send for a refresh: the current versions of the requested
        /// types, a placeholder entry for each requested type not in the cache, and the current
        /// versions of all sets that share a UICache.SetTypeGroups group with a requested type. For
        /// example, requesting A where A and B are grouped and both cached gives A and B; if A is
        /// not cached, it gives A's placeholder and B.
        /// </summary>
        internal IEnumerable<IObjectSetVersion> GetCacheStateForRefresh(SetType[] setTypes)
        {
            var cacheState = _cache.GetState().ToList();
            var cacheStateForRefresh = cacheState.Where(s => setTypes.Contains(s.SetType)).ToList();

            foreach (var setType in setTypes)
            {
                if (!cacheStateForRefresh.Exists(s => s.SetType == setType))
                {
                    // The placeholder keeps an uncached type in the request, so the refresh still
                    // loads it.
                    cacheStateForRefresh.Add(new ObjectSetVersion(setType, 0, -1, 0));
                }
            }

            foreach (var setType in setTypes)
            {
                var types = setType;
                foreach (var setTypeGroup in UICache.SetTypeGroups.Where(g =>  g.Contains(types)))
                {
                    var otherStates = cacheState.Where(s => setTypeGroup.Contains(s.SetType));
                    // Union skips entries already in the list, so a set that is both requested and
                    // grouped is not listed twice.
                    cacheStateForRefresh = cacheStateForRefresh.Union(otherStates).ToList();
                }
            }

            return cacheStateForRefresh;
        }

        public void ClearCache(SetType setType)
        {
            _cache.Clear(setType);
        }

        public void SaveCacheToStorage()
        {
            _cache.SaveToStorage(_cacheStorage);
        }

        /// <summary>
        /// Sends the computed versions to a CacheRefreshContext to force a reload, and disposes
        /// that context when the reload returns.
        /// </summary>
        public void RefreshCache(SetType[] setTypes)
        {
            var cacheState = GetCacheStateForRefresh(setTypes);
            using (var context = new CacheRefreshContext(this))
            {
                context.ForceCacheReload(cacheState);
            }
        }

        /// <summary>
        /// Does nothing when the cache has no set type for the lookup type.
        /// </summary>
        public void RefreshCache<TLookupType>()
            where TLookupType : class, ILookupKey
        {
            var setType = _cache.FindType<TLookupType>();

            if (setType.HasValue)
            {
                RefreshCache(new[] { setType.Value });
            }
        }

        public CancellationTokenSource CancellationTokenSource
        {
            // Created on first read and linked to the application's token, so cancelling the
            // application also cancels work running for this company file.
            get
            {
                if (_companyCancellationTokenSource == null)
                {
                    _companyCancellationTokenSource = new CancellationTokenSource();
                    if (Application != null)
                    {
                        _appRegistrationCancelToken = Application.CancellationTokenSource.Token.Register(() =>
                        {
                            _companyCancellationTokenSource.Cancel();
                        });
                    }
                }
                return _companyCancellationTokenSource;
            }
        }

        /// <summary>
        /// Uses the connection's database name for online files and its library path otherwise,
        /// without the extension; for example, a library path ending "Books.dat" gives "Books".
        /// </summary>
        public string GetCloudFileDisplayName()
        {
            return IsOnlineFile ? Path.GetFileNameWithoutExtension(Connection.Database) : Path.GetFileNameWithoutExtension(Connection.LibraryPath);
        }

        public event EventHandler Closed;
        public event EventHandler<CompanyFileClosingEventArgs> Closing;

        protected virtual void OnClosing(CompanyFileClosingEventArgs e)
        {
            Closing?.Invoke(this, e);
        }

        protected virtual void OnClosed(EventArgs e)
        {
            Closed?.Invoke(this, e);
        }

        /// <summary>
        /// Raises Closing first, and any handler can cancel the close; in that case the method
        /// returns false with the store still registered and Closed is not raised.
        /// </summary>
        public bool Close(bool doBackupCheck)
        {
            var args = new CompanyFileClosingEventArgs(doBackupCheck);
            OnClosing(args);

            if (args.Cancel)
            {
                return false;
            }

            FeatureManager.Current.UnregisterStore(_session);
            
            OnClosed(EventArgs.Empty);

            return true;
        }
        
        /// <summary>
        /// Throws InvalidDataException when the licence has no data file GUID instead of returning
        /// an empty GUID.
        /// </summary>
        public Guid GetDataFileGuid()
        {
            var uiLicence = (UICompanyFileLicence) Licence;
            if (!uiLicence.DataFileGuid.HasValue)
            {
                throw new InvalidDataException("Online File link not found.");
            }

            return uiLicence.DataFileGuid.Value;
        }
        
        public bool IsUserInRole(SystemRoleId systemRoleId)
        {
            IUIUser currentUser = CurrentUser;

            return currentUser != null && currentUser.IsInRole(systemRoleId);
        }

        /// <summary>
        /// True when the licence is read-only, when the current user is read-only, or when online
        /// features are enabled (false if unknown) for an online file whose context does not have
        /// MFA SMS enabled.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return Licence.IsReadOnly ||
                       (CurrentUser != null && CurrentUser.IsReadOnly) ||
                                          (Context.FeatureIsEnabled(Features.OnlineFeatures, false) 
                                              && IsOnlineFile && !Context.IsMfaSmsEnabled);
            }
        }

        public AuthenticationResult GetOAuthResult(OAuthResource resource)
        {
            return _authenticationResults.GetOAuthResult(resource);
        }

        public void SetOAuthResult(OAuthResource resource, AuthenticationResult authenticationResult)
        {
            _authenticationResults.SetOAuthResult(resource, authenticationResult);
        }

        public IUICompanySendEmailProfile CompanySendEmailProfile
        {
            get
            {
                return BuildUIObject<ICompanySendEmailProfile, UICompanySendEmailProfile>(
                    _cache.GetCompanySendEmailProfile());
            }
        }

        public void InjectCompanySendEmailProfile(ICompanySendEmailProfile companySendEmailProfile)
        {
            _cache.Add(companySendEmailProfile);
        }
        /// <summary>
        /// Set in OnAfterSetContext and cleared in Cleanup; the properties that read it use a null
        /// check because it can be null.
        /// </summary>
        public IExternalServicesDataCache ExternalServicesDataCache { get; private set; }

        /// <summary>
        /// Registers one cache model per external data type, each with a default value, a refresh
        /// duration and a fetch action that the cache runs.
        /// </summary>
        private void InitializeExternalServicesDataCache()
        {
            var actionCollection =
                new Dictionary<ExternalServicesDataType, ExternalServicesCacheModel<object>>();
            var onlinePaymentStatusServiceModel = GetOnlinePaymentStatusServiceModel();
            actionCollection.Add(ExternalServicesDataType.OnlinePaymentStatus,
                onlinePaymentStatusServiceModel);

            var invoiceControlsServiceModel = GetInvoiceControlsServiceModel();
            actionCollection.Add(ExternalServicesDataType.InvoiceControls,
                invoiceControlsServiceModel);

            ExternalServicesDataCache = new ExternalServicesDataCache(actionCollection);
        }

        /// <summary>
        /// Forces a refresh of every ExternalServicesDataType that has a registered model and
        /// blocks until all of them finish; Task.WaitAll throws an AggregateException if any of
        /// them fails.
        /// </summary>
        public void LoadDataCacheFromExternalServices()
        {
            var dataCache = ExternalServicesDataCache;
            if (dataCache == null)
                return;

            Task.WaitAll(
                Enum.GetValues(typeof(ExternalServicesDataType))
                    .Cast<ExternalServicesDataType>()
                    .Where(dataType => dataCache.IsServiceModelExist(dataType))
                    .Select(dataType => dataCache.ForceRefreshAsync(dataType)).ToArray());
        }

        /// <summary>
        /// The default allows every invoice control and has no grace period end date, so these
        /// actions stay available until a fetch returns other values.
        /// </summary>
        private ExternalServicesCacheModel<object> GetInvoiceControlsServiceModel()
        {
            return new ExternalServicesCacheModel<object>
            {
                DefaultValue = new UIInvoiceControls()
                {
                    ShareLink = true,
                    ShareEmail = true,
                    ExportPdf = true,
                    ExportDownload = true,
                    AllowUnverifiedBankAccount = true,
                    OfflinePayments = true,
                    GracePeriodEndDate = null
                },
                RefreshDuration = 5,
                Action = () => { return CreateService<IInvoiceControlsContainerService>().GetInvoiceControlsContainer().Controls; },
            };
        }

        /// <summary>
        /// Uses the not-registered default until a fetch succeeds, and is refreshed with duration
        /// 1.
        /// </summary>
        private ExternalServicesCacheModel<object> GetOnlinePaymentStatusServiceModel()
        {
            return new ExternalServicesCacheModel<object>
            {
                DefaultValue = GetDefaultValueOfOnlineRegistration(),
                RefreshDuration = 1,
                Action = GetUiOnlineRegistration
            };
        }
        private static IUIOnlineRegistration GetDefaultValueOfOnlineRegistration()
        {
            return new UIOnlineRegistration
            {
                OnlinePaymentsRegistrationStatus = OnlinePaymentsRegistrationStatus.NotRegistered,
                OipBpayMerchantDefault = false,
                OipMerchantDefault = false,
                OipSurchargeToggle = CustomerPaymentSurchargingRegistrationStatus.None
            };
        }

        /// <summary>
        /// Starts from the not-registered default and fills it from the settings service only for
        /// online files in a supported region. Any exception makes the result null, so
        /// OnlineRegistration can be null and the surcharging status then reads as None.
        /// </summary>
        private IUIOnlineRegistration GetUiOnlineRegistration()
        {
            var uiOnlineRegistration = GetDefaultValueOfOnlineRegistration();
            try
            {
                if (IsOnlinePaymentsSupported(Context) && Context.IsOnlineFile)
                {

                    var container = CreateService<IOnlinePaymentSettingsContainerService>().GetOnlinePaymentSettingsContainer();
                    uiOnlineRegistration.OnlinePaymentsRegistrationStatus = container.OnlinePaymentsRegistrationStatus;
                    uiOnlineRegistration.OipBpayMerchantDefault = container.OipBpayMerchantDefault;
                    uiOnlineRegistration.OipMerchantDefault = container.OipMerchantDefault;
                    uiOnlineRegistration.OipSurchargeToggle = container.OipSurchargeToggle;
                    uiOnlineRegistration.T2pApplicationStatus = container.T2pApplicationStatus;
                }
            }
            catch (Exception)
            {
                uiOnlineRegistration = null;
            }
           

            return uiOnlineRegistration;
        }

        /// <summary>
        /// Online payments are supported only for the AU and NZ compliance regions, and never when
        /// there is no context or no product profile.
        /// </summary>
        private static bool IsOnlinePaymentsSupported(IUIContext context)
        {
            if (context?.ProductProfile == null)
                return false;

            var complianceRegion = context.ProductProfile.ComplianceRegion;
            return complianceRegion == ComplianceRegion.AU || complianceRegion == ComplianceRegion.NZ;
        }

        /// <summary>
        /// Null before a Context has been set; after that, the cache returns its stored value for
        /// the invoice-controls type.
        /// </summary>
        public IInvoiceControls InvoiceControls
        {
            get
            {
                return ExternalServicesDataCache
                    ?.Get<IInvoiceControls>(ExternalServicesDataType.InvoiceControls);
            }
        }
    }
}
