/*
 * Acts as the per-session facade that UI code uses to reach an open company file and the
 * application: it creates services, exposes cached company data and lookup caches, feature flags,
 * licences and file paths. Many members forward to the company file when one is open and otherwise
 * fall back to the application or return null, false or a default. The company record, settings,
 * preferences, user preferences, default accounts and send-email profile are loaded lazily in the
 * same order: this context's field, then the company file's own copy, then a service load that is
 * injected into the company file and read back. Wrapper objects are then bound to this context
 * with SetContext. Services created here are tracked so their decorator faults pass through this
 * context's fault events and they can be aborted on Dispose. Static subscriber lists broadcast
 * in-tray, attachment and document-state notifications across all contexts.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.OnlinePayments;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.CompanyFile.CompanyFileUpgrade;
using VALNEVIK.Huxley.API.Services.CompanyFile.ImportExport;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Core;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Decorators;
using VALNEVIK.Huxley.UI.Framework.Behaviour;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.InTray;
using VALNEVIK.Huxley.UI.Model.Feature;
using VALNEVIK.Huxley.BusinessLayer.Framework.Core;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Context;
using VALNEVIK.Huxley.Utilities.OAuth;
using VALNEVIK.Huxley.Utilities.ServiceContext;
using VALNEVIK.Huxley.VersionIndependent.Utilities.VersionManagement;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.MerchantConfig;
using VALNEVIK.Huxley.API.Services.Entities;
#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    /// <summary>
    /// One object serves as service factory, UI object cache, decorator fault handler and OAuth
    /// result provider. The OAuth calls are passed through to the company file.
    /// </summary>
    public class UIContext : IUIContext, IDisposable, IServiceCreator, IUIObjectCache, IUIDecoratorFaultHandler, IOAuthResultProvider
    {
        /// <summary>
        /// Guards _defaultAccounts for both the DefaultAccounts getter and InjectDefaultAccounts,
        /// so a load and an injection never interleave.
        /// </summary>
        private readonly object _mutex = new object();
        /// <summary>
        /// Guards _createdServices during registration in HookDecoratorService and during teardown
        /// in Dispose.
        /// </summary>
        private readonly object _decoratorLock = new object();
        /// <summary>
        /// Used as a set of decorator services that are already hooked, so every value is null.
        /// Each key gets exactly one fault handler, and Dispose aborts and unhooks every key.
        /// </summary>
        private readonly Dictionary<IUIDecoratorService, object> _createdServices = new Dictionary<IUIDecoratorService, object>();
        private readonly List<IUIDefaultAccount> _defaultAccounts = new List<IUIDefaultAccount>();
        /// <summary>
        /// Filled only through AddSetVersion and exposed read-only as SetVersions. Duplicates are
        /// not checked, and nothing in this class clears the list.
        /// </summary>
        private readonly IList<ObjectSetVersion> _setVersions = new List<ObjectSetVersion>();

        /// <summary>
        /// Null when the context was built from an application alone, after the company file raises
        /// Closed, and after Dispose. Many members test it before use, but some dereference it
        /// directly and need an open file.
        /// </summary>
        protected IUICompanyFile CompanyFile;
        protected IUIApplication Application;
        /// <summary>
        /// Records whether the Closed handler was attached, so that Dispose unsubscribes only what
        /// was actually subscribed.
        /// </summary>
        private bool _companyFileClosedEventAttached;

        /// <summary>
        /// Callback run when the tracked company file closes. It runs before the file reference and
        /// the company record cache are dropped.
        /// </summary>
        public Action CompanyFileEventDetach;

        /// <summary>
        /// Per-context caches, filled lazily by the matching properties and cleared by
        /// ResetCachedObjects or Dispose.
        /// </summary>
        private IUICompanyPreferences _companyPreferences;
        private IUICompanySettings _companySettings;
        private IUIUserPreferences _userPreferences;
        private IAccountingProperties _accountingProperties;
        private IUICompanyRecord _company;
        private IUIViewPresenter _presenter;
        private IUICompanySendEmailProfile _companySendEmailProfile;
        /// <summary>
        /// Overwritten on every IsStpRegistered read, because that getter recomputes the value
        /// instead of reusing the cached one.
        /// </summary>
        protected bool? _isStpRegistered;
        /// <summary>
        /// Once IsMultiLocation computes this flag, it stays cached for the context's lifetime.
        /// ResetCachedObjects does not clear it.
        /// </summary>
        private bool? _isMultiLocation;
        /// <summary>
        /// True when _defaultAccounts holds items copied from another context, so Dispose leaves
        /// those items alone. DefaultAccounts sets it back to false when it loads its own list.
        /// </summary>
        private bool _defaultAccountsCopied;

        /// <summary>
        /// Handlers are attached to the company file's event, not stored here. Adding or removing a
        /// handler therefore needs an open company file, and handlers stay on the file after this
        /// context is disposed.
        /// </summary>
        public event EventHandler<CacheRefreshEventArgs> OnCacheRefreshEvent
        {
            add { CompanyFile.OnCacheRefreshEvent += value; }
            remove { CompanyFile.OnCacheRefreshEvent -= value; }
        }

        /// <summary>
        /// These pass-throughs dereference CompanyFile directly, so they need an open company file.
        /// </summary>
        public IUIOnlineRegistration OnlineRegistration
        {
            get { return CompanyFile.OnlineRegistration; }
        }

        public CustomerPaymentSurchargingRegistrationStatus CustomerPaymentSurchargingRegistrationStatus
        {
            get { return CompanyFile.CustomerPaymentSurchargingRegistrationStatus; }
        }

        public IInvoiceControls InvoiceControls
        {
            get { return CompanyFile.InvoiceControls; }
        }

        public IDataCache Cache
        {
            get { return CompanyFile.Cache; }
        }

        /// <summary>
        /// The chained constructor runs first: it creates Validation and stores the file's
        /// application. Only after that does this constructor record the file, hook its Closed
        /// event and switch property-change tracking on.
        /// </summary>
        public UIContext(IUICompanyFile companyFile) 
            : this(companyFile.Application)
        {
            this.CompanyFile = companyFile;
            this.AttachCompanyFileEventHandlers();
            this.TrackPropertyChangeState = TrackPropertyChangeState.Active;
        }

        /// <summary>
        /// Leaves CompanyFile null and TrackPropertyChangeState at the enum's default value.
        /// File-backed members then return null, false or their fallbacks.
        /// </summary>
        public UIContext(IUIApplication application)
        {
            this.Validation = new UIValidationContext();
            this.Application = application;
        }

        /// <summary>
        /// Accepts only a UIContext. The new context shares the source's application and company
        /// file, but starts with empty caches, its own validation context and its own Closed
        /// subscription.
        /// </summary>
        public UIContext(IUIContext context)
        {
            this.Validation = new UIValidationContext();

            var uiContext = context as UIContext;
            if (uiContext == null)
            {
                throw new ArgumentException("context");   
            }
            
            this.Application = uiContext.Application;
            CompanyFile = uiContext.CompanyFile;
            this.AttachCompanyFileEventHandlers();
            this.TrackPropertyChangeState = TrackPropertyChangeState.Active;
        }

		/// <summary>
		/// With copyCachedValues set, the cached objects are shared by reference with the source,
		/// and no SetContext call is made, so they stay bound to the source context. Accounting
		/// properties, the send-email profile and the cached flags are not copied; this context
		/// loads them lazily on first use.
		/// </summary>
		public UIContext(IUIContext context, bool copyCachedValues) : this(context)
		{
			if (!copyCachedValues)
				return;
			var uiContext = context as UIContext;
			if (uiContext == null)
			{
				throw new ArgumentException("context");
			}
			_company = uiContext._company;
			_companyPreferences = uiContext._companyPreferences;
			_companySettings = uiContext._companySettings;
			// The default accounts are copied into this context's own list. The source context
			// still owns the items, so Dispose here leaves them attached.
			_defaultAccounts.AddRange(uiContext._defaultAccounts);
			_defaultAccountsCopied = true;
			_userPreferences = uiContext._userPreferences;
		}

        public Guid CreationFileId
        {
            get
            {
                return CompanyFile.CreationFileId;
            }
        }

        public bool IsSyncFile
        {
            get { return false; }
        }

        /// <summary>
        /// Static, so every context in the process shares this one publisher.
        /// </summary>
        public static IEventPublisher EventPublisher = new EventPublisher();

        /// <summary>
        /// These static lists are shared by all contexts. Nothing in this class removes
        /// subscribers, so entries stay until outside code takes them out.
        /// </summary>
        public static List<IReceiveInTrayNotification> InTrayNotificationSubscribers = new List<IReceiveInTrayNotification>();
        public static List<IReceiveAttachmentNotification> AttachmentNotificationSubscribers = new List<IReceiveAttachmentNotification>();
        public static List<IReceiveDocumentStateNotification> DocumentStateNotificationSubscribers = new List<IReceiveDocumentStateNotification>();

        /// <summary>
        /// Calls each subscriber in list order and skips null entries. A handler must not add or
        /// remove subscribers of this list during the call, because changing a List&lt;T&gt; while
        /// it is being enumerated throws InvalidOperationException.
        /// </summary>
        public static void FireInTrayNotification(InTrayNotificationType type, InTrayNotification details)
        {
            foreach (var en in InTrayNotificationSubscribers)
            {
                en?.ReceiveInTrayNotification(type, details);                
            }
        }

        /// <summary>
        /// Same loop as FireInTrayNotification, with no payload. The same rule against changing the
        /// list during the loop applies.
        /// </summary>
        public static void FireAttachmentNotification()
        {
            foreach (var en in AttachmentNotificationSubscribers)
            {
                en?.ReceiveAttachmentNotification();
            }
        }

        /// <summary>
        /// Same loop again; every subscriber receives the same state object.
        /// </summary>
        public static void FireDocumentStateNotification(NewDocumentState state)
        {
            foreach (var en in DocumentStateNotificationSubscribers)
            {
                en?.ReceiveDocumentStateNotification(state);
            }
        }


        /// <summary>
        /// Needs Application to be set. After Dispose it is null.
        /// </summary>
        public ICloudContext CloudContext
        {
            get { return this.Application.CloudContext; }
        }

        /// <summary>
        /// Virtual, so subclasses can change how company-file events are hooked. With no file set
        /// it returns early and leaves the attached flag false.
        /// </summary>
        protected virtual void AttachCompanyFileEventHandlers()
        {
            if (CompanyFile == null)
            {
                return;
            }
            _companyFileClosedEventAttached = true;
            CompanyFile.Closed += CompanyFile_Closed;
        }

        /// <summary>
        /// Ignores Closed events raised by any other company file. Only the file reference and the
        /// company record cache are dropped here; the other cached objects stay until a reset or
        /// Dispose.
        /// </summary>
        private void CompanyFile_Closed(object sender, EventArgs e)
        {
            if (!sender.Equals(CompanyFile))
            {
                return;
            }
            if (CompanyFileEventDetach != null)
                CompanyFileEventDetach();
            CompanyFile = null;
            _company = null;
        }

        /// <summary>
        /// Routes creation to the application when forced or when no company file is open;
        /// otherwise the company file creates the service. In both cases the result is registered
        /// for decorator fault handling before it is returned.
        /// </summary>
        public IServiceBase CreateService(Type serviceType, bool forceApplicationFileService = false)
        {
            IServiceBase serviceBase;
            if (forceApplicationFileService)
            {
                serviceBase = this.Application.CreateService(serviceType);
            }
            else
            {
                serviceBase = CompanyFile != null ? CompanyFile.CreateService(serviceType) : this.Application.CreateService(serviceType);
            }

            HookDecoratorService(serviceBase);
            return serviceBase;
        }

        /// <summary>
        /// The service context is passed on only when the application creates the service. On the
        /// company file path, CreateService is called with the type alone.
        /// </summary>
        public IServiceBase CreateService(Type serviceType, IServiceContext serviceContext, bool forceApplicationFileService = false)
        {
            var serviceBase = forceApplicationFileService || CompanyFile == null ? this.Application.CreateService(serviceType, serviceContext) : CompanyFile.CreateService(serviceType);
            HookDecoratorService(serviceBase);
            return serviceBase;
        }

        /// <summary>
        /// A null service casts to null. A service that does not implement TService makes the cast
        /// throw InvalidCastException.
        /// </summary>
        public TService CreateService<TService>(bool forceApplicationFileService = false) where TService : class, IServiceBase
        {
            return (TService)CreateService(typeof(TService), forceApplicationFileService);
        }

        public TService CreateService<TService>(IServiceContext serviceContext, bool forceApplicationFileService = false) where TService : class, IServiceBase
        {
            return (TService)CreateService(typeof(TService), serviceContext, forceApplicationFileService);
        }

        /// <summary>
        /// Services that are not decorator services are ignored. The lock makes the check and the
        /// add one step, so when two threads register the same service, only the thread that adds
        /// it goes on to subscribe, and each service gets a single handler.
        /// </summary>
        private void HookDecoratorService(IServiceBase service)
        {
            var decoratorService = service as IUIDecoratorService;
            if (decoratorService == null)
                return;

            lock (_decoratorLock)
            {
                if (_createdServices.ContainsKey(decoratorService))
                    return;
                _createdServices.Add(decoratorService, null);
            }

            decoratorService.OnDecoratorFault += decoratorService_OnDecoratorFault;
        }

        /// <summary>
        /// Passes the fault to DecoratorFaultProcessor, with this context as the fault handler.
        /// </summary>
        void decoratorService_OnDecoratorFault(DecoratorFaultArgs e)
        {
            DecoratorFaultProcessor.ProcessFault(e, this);
        }

        public event EventHandler<DecoratorFaultArgs> OnDecoratorFault;
        /// <summary>
        /// OnDecoratorFaulting is raised first with a wrapper around the arguments. If any
        /// subscriber sets Cancel, OnDecoratorFault is not raised for this fault.
        /// </summary>
        public void InvokeOnDecoratorFault(DecoratorFaultArgs e)
        {
            var faultCheck = new DecoratorFaultingArgs(e);
            InvokeOnDecoratorFaulting(faultCheck);
            if (faultCheck.Cancel)
                return;

            OnDecoratorFault?.Invoke(this, e);
        }

        public event EventHandler<DecoratorFaultingArgs> OnDecoratorFaulting;
        public void InvokeOnDecoratorFaulting(DecoratorFaultingArgs e)
        {
            OnDecoratorFaulting?.Invoke(this, e);
        }

        /// <summary>
        /// Uses the company file's licence when a file is open, otherwise the application's
        /// licence. Returns null when neither is set.
        /// </summary>
        public IUILicence License
        {
            get
            {
                return CompanyFile != null ? CompanyFile.Licence : Application?.Licence;
            }
        }

        /// <summary>
        /// Null when no company file is open.
        /// </summary>
        public IUICompanyFileLicence CompanyLicence
        {
            get
            {
                return CompanyFile?.Licence;
            }
        }


        /// <summary>
        /// With no company file, a new default profile is built on every read, so each caller gets
        /// a separate instance. ComplianceRegion, ProductCode and IsMultiLocation all read through
        /// this property.
        /// </summary>
        public IUIProductProfile ProductProfile
        {
            get
            {
                if (CompanyFile == null)
                {
                    var productprofile = new UIProductProfile(new ProductProfile());
                    return productprofile;
                }
                return CompanyFile.ProductProfile;
            }
        }

        public ComplianceRegion ComplianceRegion
        {
            get
            {
                return ProductProfile.ComplianceRegion;
            }
        }

        public ProductCode ProductCode
        {
            get { return ProductProfile.ProductCode; }
        }

        /// <summary>
        /// Having no company file counts as read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return (CompanyFile == null || CompanyFile.IsReadOnly);
            }
        }

        /// <summary>
        /// Reads a process-wide client instance, so the result does not depend on this context's
        /// file.
        /// </summary>
        public bool IsMfaSmsEnabled
        {
            get
            {
                return IdamClient.Instance.IsMfaSmsEnabled;
            }

        }

        public bool CanPerformAbnValidation
        {
            get { return CompanyFile != null && CompanyFile.CanPerformAbnValidation; }
        }

        /// <summary>
        /// Raised only by VerifyReadOnlyStatus, and only when the flag actually changed.
        /// </summary>
        public event EventHandler OnReadOnlyStatusChanged;
        private void InvokeOnReadOnlyStatusChanged()
        {
            OnReadOnlyStatusChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Detect changes in and invoke the OnReadOnlyStatus event if there have been any changes
        /// </summary>
        /// <returns>false if the read only status has changed</returns>
        public bool VerifyReadOnlyStatus()
        {
            //if no CompanyFile return
            if (CompanyFile == null)
            {
                // With no company file there is nothing to compare, so the status is reported as
                // unchanged.
                return true;
            }

            // The flag is captured before the licence refresh, because the refresh can change it.
            // Example: the flag is false, the refresh turns it true, so the event fires and the
            // method returns false. If the flag is the same after the refresh, the method returns
            // true and raises nothing.
            var isReadOnly = CompanyFile.IsReadOnly;

            //refresh lincense
            CompanyFile.RefreshLicence();

            //nothing has changed
            if (CompanyFile.IsReadOnly == isReadOnly)
            {
                return true;
            }

            InvokeOnReadOnlyStatusChanged();
            return false;
        }

        public bool CanUseSmartInvoicing()
        {
            // The setting is read with false as its default value, so smart invoicing needs both
            // the setting turned on and an online company file.
            var smartInvoicingFeatureAvailable = ConfigurationHelper.GetAppSettingStatic("IsSmartInvoicingFeatureAvailable", false);
            var isOnlineFile = IsOnlineFile;
            return smartInvoicingFeatureAvailable && isOnlineFile;
        }

        /// <summary>
        /// Null when no company file is open. GetPayrollSetupStatus reads and writes through this
        /// store.
        /// </summary>
        public ICompanyFileStore SessionStore
        {
            get { return CompanyFile?.SessionStore; }
        }

        /// <summary>
        /// This is the process-wide FeatureManager.Current, not a per-context instance.
        /// </summary>
        public IFeatureManager FeatureSettingsManager
        {
            get { return FeatureManager.Current; }
        }

        public IFeatureSettingsCompanyFileStore FeatureSettingsCompanyFileStore
        {
            // Returns the same feature manager object. This compiles because IFeatureManager
            // converts implicitly to IFeatureSettingsCompanyFileStore.
            get { return FeatureSettingsManager; }
        }

        public IIntCompanyPreferences HuxleyCompanyPreferences
        {
            // Needs CompanyPreferences to be non-null and of the concrete type
            // UICompanyPreferences; otherwise this getter throws.
            get { return ((UICompanyPreferences)CompanyPreferences).BusinessObject; }
        }

        public IUICompanyPreferences CompanyPreferences
        {
            get
            {
                // Lookup order is this context's cache, then the company file's copy, then a fresh
                // load through ICompanyPreferencesService. A fresh load is injected into the
                // company file and read back, so the file and this context hold the same wrapper.
                // A failed load returns null and is not cached, so the next read tries again.
                if (_companyPreferences != null)
                {
                    return _companyPreferences;
                }

                if (CompanyFile == null)
                {
                    return null;
                }

                var companyPreferences = CompanyFile.Preferences;

                if (companyPreferences == null)
                {
                    var service = this.CreateService<ICompanyPreferencesService>();

                    var huxleyCompanyPreferences = service?.GetPreferences() as IIntCompanyPreferences;
                    if (huxleyCompanyPreferences == null)
                    {
                        return null;
                    }

                    InjectCompanyPreferences(huxleyCompanyPreferences);

                    companyPreferences = CompanyFile.Preferences;

                    if (companyPreferences == null)
                    {
                        return null;
                    }
                }

                ((IUIContextInjector)companyPreferences).SetContext(this);
                // The wrapper is bound to this context before it is cached. Dispose unbinds it
                // again.
                _companyPreferences = companyPreferences;
                return _companyPreferences;
            }
        }

        public bool ProxyServiceRequired
        {
            get
            {
                // Needs an open company file.
                return CompanyFile.ProxyServiceRequired;
            }
        }

        /// <summary>
        /// Like the other Inject helpers here, this does nothing when no company file is open.
        /// </summary>
        protected void InjectCompanyPreferences(ICompanyPreferences companyPreferences)
        {
            CompanyFile?.InjectCompanyPreferences(companyPreferences);
        }

        public IUICompanySettings CompanySettings
        {
            get
            {
                // Uses the same three-step lookup as CompanyPreferences. The settings returned by
                // the service are injected as they are, and a null re-read from the company file
                // returns null without caching.
                if (_companySettings != null)
                {
                    return _companySettings;
                }

                if (CompanyFile == null)
                {
                    return null;
                }

                var companySettings = CompanyFile.Settings;

                if (companySettings == null)
                {
                    var service = this.CreateService<ICompanySettingsService>();

                    if (service == null)
                    {
                        return null;
                    }

                    InjectCompanySettings(service.GetSettings());

                    companySettings = CompanyFile.Settings;

                    if (companySettings == null)
                    {
                        return null;
                    }
                }

                ((IUIContextInjector) companySettings).SetContext(this);
                _companySettings = companySettings;
                return _companySettings;
            }
        }

        protected void InjectCompanySettings(ICompanySettings companySettings)
        {
            CompanyFile?.InjectCompanySettings(companySettings);
        }

        public IUIUserPreferences UserPreferences
        {
            get
            {
                // Uses the same lookup as the other wrappers, but the service load is keyed by the
                // current user's id, so CurrentUser must be available.
                if (_userPreferences != null)
                {
                    return _userPreferences;
                }

                if (CompanyFile == null)
                {
                    return null;
                }

                var userPreferences = CompanyFile.UserPreferences;

                if (userPreferences == null)
                {
                    var service = this.CreateService<IUserPreferencesService>();

                    var prefs = service?.GetPreferences(CurrentUser.Id);
                    if (prefs == null)
                    {
                        return null;
                    }

                    InjectUserPreferences(prefs);
                    userPreferences = CompanyFile.UserPreferences;
                }

                ((IUIContextInjector) userPreferences).SetContext(this);
                _userPreferences = userPreferences;
                return _userPreferences;
            }
        }

        protected void InjectUserPreferences(IUserPreferences userPreferences)
        {
            CompanyFile?.InjectUserPreferences(userPreferences);
        }


        public IAccountingProperties AccountingProperties
        {
            get
            {
                // Unlike the wrapper properties, the raw entity is cached here and SetContext is
                // never called on it. After a service load, the fetched object itself is cached
                // and injected; it is not re-read from the file. If no value is found, the field
                // stays null, so the next read tries again.
                if (_accountingProperties != null)
                {
                    return _accountingProperties;
                }

                if (CompanyFile == null)
                {
                    return null;
                }

                _accountingProperties = CompanyFile.AccountingProperties;

                if (_accountingProperties != null)
                    return _accountingProperties;

                var service = this.CreateService<IAccountingPropertiesService>();
                if (service == null)
                {
                    return _accountingProperties;
                }
                _accountingProperties = service.GetAccountingProperties();

                InjectAccountingProperties(_accountingProperties);

                return _accountingProperties;
            }
        }

        protected void InjectAccountingProperties(IAccountingProperties accountingProperties)
        {
            CompanyFile?.InjectAccountingProperties(accountingProperties);
        }

        public IEnumerable<IUIDefaultAccount> DefaultAccounts
        {
            get
            {
                // The lock covers both the emptiness check and the load, so concurrent first reads
                // load only once. The live list is returned, not a copy, so a later reset or
                // Dispose clears the list callers hold. An empty load leaves the list empty, and
                // the next read loads again.
                lock (_mutex)
                {
                    if (_defaultAccounts.Any())
                    {
                        return _defaultAccounts;
                    }
                    // Items loaded here belong to this context, so Dispose will clean them up.
                    _defaultAccountsCopied = false;

                    // AddRange enumerates the lazy Select at once, so every item is bound to this
                    // context while the lock is still held.
                    _defaultAccounts.AddRange(
                        LoadDefaultAccounts().Select(d =>
                        {
                            ((IUIContextInjector)d).SetContext(this);
                            return d;
                        })
                    );

                    return _defaultAccounts;
                }
            }
        }

        private IEnumerable<IUIDefaultAccount> LoadDefaultAccounts()
        {
            // Tries the company file's copy first, then a server load that injects into the
            // company file. If both return null, the result is an empty sequence.
            return GetDefaultAccountsFromCompanyFile() ?? GetDefaultAccountsFromServer() ?? Enumerable.Empty<IUIDefaultAccount>();
        }

        private IEnumerable<IUIDefaultAccount> GetDefaultAccountsFromCompanyFile()
        {
            return CompanyFile?.DefaultAccounts;
        }

        /// <summary>
        /// Loads through IDefaultAccountSettingsService, hands the result to the company file, and
        /// then reads it back. The items returned are therefore the file's own wrapper objects.
        /// </summary>
        private IEnumerable<IUIDefaultAccount> GetDefaultAccountsFromServer()
        {
            if (CompanyFile == null)
            {
                return null;
            }

            var service = this.CreateService<IDefaultAccountSettingsService>();

            CompanyFile.InjectDefaultAccounts(service.GetDefaultAccounts());

            return GetDefaultAccountsFromCompanyFile();
        }

        /// <summary>
        /// Takes the same lock as DefaultAccounts.
        /// </summary>
        protected void InjectDefaultAccounts(IEnumerable<IDefaultAccountSetting> defaultAccounts)
        {
            lock (_mutex)
            {
                if (CompanyFile == null)
                    return;
                CompanyFile.InjectDefaultAccounts(defaultAccounts);
            }
        }

        public PayrollSetupStatus GetPayrollSetupStatus()
        {
            // Needs SessionStore, and so needs an open company file.
            var status = SessionStore.Get<PayrollSetupStatus?>(StoreKeys.PayrollSetupStatus);

            // The cached status is reused unless it is missing or Unknown. In those cases it
            // is recomputed by the container service.
            if (status != null && status != PayrollSetupStatus.Unknown)
            {
                return status.Value;
            }

            var checkPayrollLoadedContainerService = this.CreateService<ICheckPayrollLoadedContainerService>();
            status = checkPayrollLoadedContainerService.CheckPayrollLoaded();

            // cache it for future requests
            SessionStore.SetObject(StoreKeys.PayrollSetupStatus, status);

            return status.Value;
        }

        /// <summary>
        /// Hook for subclasses. Dispose(true) calls it first, while Application, CompanyFile and
        /// the caches are still set.
        /// </summary>
        protected virtual void Cleanup()
        {
        }

        /// <summary>
        /// Disposes managed state, then removes the object from finalization.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first call does any work; later calls just set Disposed again. Disposed
            // becomes true even when disposing is false.
            if (!Disposed)
            {
                if (disposing)
                {
                    Cleanup();

                    this.Application = null;

                    // Unsubscribes only if the handler was attached and the file is still set.
                    // After Closed, the reference is already null.
                    if (_companyFileClosedEventAttached && CompanyFile != null)
                    {
                        CompanyFile.Closed -= CompanyFile_Closed;
                    }

                    CompanyFile = null;

                    ((IUIContextInjector)_company)?.SetContext(null);
                    // Each cached wrapper is unbound from this context before its field is
                    // dropped, so it no longer points at a disposed context.
                    _company = null;

                    ((IUIContextInjector)_companyPreferences)?.SetContext(null);
                    _companyPreferences = null;

                    ((IUIContextInjector)_companySettings)?.SetContext(null);
                    _companySettings = null;

                    ((IUIContextInjector)_userPreferences)?.SetContext(null);
                    _userPreferences = null;

                    _accountingProperties = null;

                    // Default accounts are cleaned up and unbound only when this context loaded
                    // them; copied items are left to their source context. The list is cleared in
                    // both cases.
                    if (!_defaultAccountsCopied)
                    foreach (var d in _defaultAccounts)
                    {
                        var defaultAccount = (IUIContextInjector)d;
                        ((IUIObject)defaultAccount).Cleanup();
                        defaultAccount.SetContext(null);
                    }

					_defaultAccounts.Clear();

                    ((IDisposable)Validation).Dispose();

                    // Clearing the subscriber lists releases the objects these events held.
                    OnDecoratorFault = null;
                    OnDecoratorFaulting = null;
                    OnReadOnlyStatusChanged = null;
                    
                    // Every hooked decorator service is aborted and unhooked, under the same lock
                    // that registration uses.
                    lock (_decoratorLock)
                    {
                        foreach (var keypair in _createdServices)
                        {
                            var service = keypair.Key;
                            service.SetAbort();
                            service.OnDecoratorFault -= decoratorService_OnDecoratorFault;
                        }
                        _createdServices.Clear();
                    }
                }
            }
            Disposed = true;
        }

        /// <summary>
        /// For subclasses to call at the start of members that must not run after Dispose.
        /// </summary>
        protected void ThrowIfDisposed()
        {
            if (Disposed)
            {
                throw new ObjectDisposedException(GetType().ToString(), "Object already disposed");
            }
        }

        protected bool Disposed
        {
            get;
            private set;
        }

		/// <summary>
		/// Clears all six cached set types. Only this context's fields are dropped, so the lazy
		/// getters then read the company file's copies again; data comes fresh from a service only
		/// when the file's copies are gone too. The send-email profile and the multi-location flag
		/// are not reset.
		/// </summary>
		public void ResetCachedObjects()
        {
            ResetCachedObjects(SetType.CompanyRecord);
            ResetCachedObjects(SetType.CompanySettings);
            ResetCachedObjects(SetType.CompanyPreferences);
            ResetCachedObjects(SetType.UserPreference);
            ResetCachedObjects(SetType.DefaultAccounts);
            ResetCachedObjects(SetType.AccountingProperties);
        }

        /// <summary>
        /// Resets only the set types present in the change set, in the same fixed order; other
        /// entries are ignored.
        /// </summary>
        public void ResetCachedObjects(CacheChanges changeSet)
        {
            if (changeSet.Contains(SetType.CompanyRecord))
            {
                ResetCachedObjects(SetType.CompanyRecord);
            }
            if (changeSet.Contains(SetType.CompanySettings))
            {
                ResetCachedObjects(SetType.CompanySettings);
            }
            if (changeSet.Contains(SetType.CompanyPreferences))
            {
                ResetCachedObjects(SetType.CompanyPreferences);
            }
            if (changeSet.Contains(SetType.UserPreference))
            {
                ResetCachedObjects(SetType.UserPreference);
            }
            if (changeSet.Contains(SetType.DefaultAccounts))
            {
                ResetCachedObjects(SetType.DefaultAccounts);
            }
            if (changeSet.Contains(SetType.AccountingProperties))
            {
                ResetCachedObjects(SetType.AccountingProperties);
            }
        }

        /// <summary>
        /// Any other set type is ignored. Default accounts are cleared without per-item cleanup or
        /// unbinding, and the next DefaultAccounts read reloads them.
        /// </summary>
        public void ResetCachedObjects(SetType setType)
        {
            switch (setType)
            {
                case SetType.CompanyRecord:
                    _company = null;
                    break;
                case SetType.CompanySettings:
                    _companySettings = null;
                    break;
                case SetType.CompanyPreferences:
                    _companyPreferences = null;
                    break;
                case SetType.UserPreference:
                    _userPreferences = null;
                    break;
                case SetType.DefaultAccounts:
					_defaultAccounts.Clear();
                    break;
                case SetType.AccountingProperties:
                    _accountingProperties = null;
                    break;
            }
        }

        /// <summary>
        /// These path helpers all forward to the application and need it to be set. After Dispose
        /// it is null.
        /// </summary>
        public string GetCurrentUserDocumentsPath(bool create)
        {
            return this.Application.GetCurrentUserDocumentsPath(create);
        }

        public string GetAllUsersDocumentsPath(bool create)
        {
            return this.Application.GetAllUsersDocumentsPath(create);
        }

        public string GetVersionedCurrentUserDocumentsPath(bool create)
        {
            return this.Application.GetVersionedCurrentUserDocumentsPath(create);
        }

        public string GetVersionedAllUsersDocumentsPath(bool create)
        {
            return this.Application.GetVersionedAllUsersDocumentsPath(create);
        }

        public string GetCurrentUserApplicationDataPath(bool create)
        {
            return this.Application.GetCurrentUserApplicationDataPath(create);
        }

        public string GetAllUsersApplicationDataPath(bool create)
        {
            return this.Application.GetAllUsersApplicationDataPath(create);
        }

        public string GetAllUsersDocumentsBasePath(bool create)
        {
            return this.Application.GetAllUsersDocumentsBasePath(create);
        }             

        public string GetSavedLayoutPath()
        {
            return this.Application.GetSavedLayoutPath();
        }

        public string GetPreviousVersionSavedLayoutPath()
        {
            return this.Application.GetPreviousVersionSavedLayoutPath();
        }

        public string GetLocalApplicationDataVersionPath(bool create)
        {
            return this.Application.GetLocalApplicationDataVersionPath(create);
        }

        public string GetResetLayoutFilePath()
        {
            return this.Application.GetResetLayoutFilePath();
        }

		/// <summary>
		/// Create a collaboration service
		/// </summary>
		/// <typeparam name="TService">the service interface</typeparam>
		public TService CreateCollabService<TService>()
		{
            // Forwards to the application; no company file is involved.
            return this.Application.CreateCollabService<TService>();
		}

		#region IUIObjectInjector Members

        /// <summary>
        /// Rule lookups and changes go to the company file. Without a file, GetObjectRules returns
        /// null and the setters do nothing.
        /// </summary>
        public IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules(Type uiObjectType)
        {
            return CompanyFile?.GetObjectRules(uiObjectType);
        }

        public void SetObjectRules(Type uiObjectType, IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            CompanyFile?.SetObjectRules(uiObjectType, uiRules);
        }

        public void ClearObjectRules(Type uiObjectType)
        {
            CompanyFile?.ClearObjectRules(uiObjectType);
        }

		#endregion

		#region IUIContext

		public IUIUser CurrentUser
		{
			get
			{
				// Null when no company file is open. UserPreferences depends on it for a service
				// load.
				return CompanyFile?.CurrentUser;
			}
		}

		public IUICompanyRecord Company
		{
			get
			{
				// Uses the same lookup order as CompanyPreferences: the cached field, then the
				// company file's copy, then ICompanyService with a fixed id. A service result is
				// injected and read back before it is bound and cached.
				if (_company != null)
				{
					return _company;
				}

				if (CompanyFile == null)
				{
					return null;
				}

				var company = CompanyFile.Company;

				if (company == null)
				{
					var service = this.CreateService<ICompanyService>();

					var entity = service?.GetCompanyById(1);
					if (entity == null)
					{
						return null;
					}

					InjectCompany(entity);
					company = CompanyFile.Company;

					if (company == null)
					{
						return null;
					}
				}

				((IUIContextInjector) company).SetContext(this);
				_company = company;
				return _company;
			}
		}

		protected void InjectCompany(ICompany company)
		{
			CompanyFile?.InjectCompany(company);
		}

		public IConnection Connection
		{
			get
			{
				return CompanyFile?.Connection;
			}
		}

		public System.Version Version
		{
			// Null-safe here. VersionDescription below needs the application to be set.
			get { return this.Application?.Version; }
		}

        public string VersionDescription
        {
            get { return this.Application.VersionDescription; }
        }

		/// <summary>
		/// Always true; no check is made.
		/// </summary>
		public bool InNetworkMode
		{
			get { return true; }
		}

        public bool IsOnlineProduct
        {
            get
            {
                return this.Application != null &&  this.Application.IsOnlineProduct;
            }
        }

        public bool IsOnlineFile
        {
            get { return CompanyFile != null && CompanyFile.IsOnlineFile; }
        }

        public bool ShouldDisableEmailing
        {
            // && binds tighter than ||, so this reads as (preferences loaded and online email and
            // online file) or read-only; !IsLocalFile is the same as IsOnlineFile. Example: an
            // online file with online email off gives false unless the file is read-only. Reading
            // CompanyPreferences here may trigger its lazy load.
            get { return CompanyPreferences != null && CompanyPreferences.IsOnlineEmail && !this.IsLocalFile || this.IsReadOnly; }
        }
		public Guid? LoginSessionId
		{
			get
			{
				return CompanyFile?.LoginSessionId;
			}
		}

		public bool IsLocalFile
		{
			// Derived from IsOnlineFile, so having no company file counts as local.
			get { return (!IsOnlineFile); }
		}

        public bool LoggedIntoCloud
        {
            get
            {
                // The getter gives false without an application. The setter needs one.
                return this.Application != null && this.Application.LoggedIntoCloud;
            }
            set
            {
                this.Application.LoggedIntoCloud = value;
            }
        }

		public ICulture Culture
		{
			get
			{
				// Needs an open company file.
				return CompanyFile.Culture;
			}
		}

		public Guid Id
		{
			get
			{
                // Guid.Empty when no company file is open.
                return CompanyFile?.Id ?? Guid.Empty;
			}
		}

		#region IUIContext - Lookup Data

		protected void InjectLookupData(IDictionary<SetType, IEnumerable<ILookupKey>> lookupData, IDictionary<SetType, ObjectSetDetails> setDetailsMap)
		{
			// Needs an open company file. Each set type is injected together with its entry from
			// setDetailsMap.
			foreach (var sendType in lookupData.Keys)
			{
				CompanyFile.InjectLookupData(sendType, lookupData[sendType], setDetailsMap.GetValueOrNew(sendType));
			}
		}

		public bool TryGetLookupData<TLookupType>(out IEnumerable<TLookupType> lookupData) where TLookupType : class, ILookupKey
		{
			// Without a company file the result is false and the out value is null.
			if (CompanyFile != null)
			{
				return CompanyFile.TryGetLookupData(out lookupData);
			}

			lookupData = null;
			return false;
		}

		public bool TryGetLookupDataWithRefresh<TLookupType>(out IEnumerable<TLookupType> lookupData) where TLookupType : class, ILookupKey
		{
			if (CompanyFile != null)
			{
                // On a miss, the whole cache for TLookupType is refreshed once and read again. The
                // result of that second read is returned.
                if (CompanyFile.TryGetLookupData(out lookupData))
                {
                    return true;
                }

                CompanyFile.RefreshCache<TLookupType>();
                return CompanyFile.TryGetLookupData(out lookupData);
            }

			lookupData = null;
			return false;
		}

        public bool TryGetLookupObject<TLookupType>(int id, out TLookupType lookupObject) where TLookupType : class, ILookupKey
		{
			if (CompanyFile != null)
			{
				return CompanyFile.TryGetLookupObject(id, out lookupObject);
            }
			// default(TLookupType) is null here, because of the class constraint.
			lookupObject = default(TLookupType);
			return false;
		}

		public bool TryGetLookupObjectWithRefresh<TLookupType>(int id, out TLookupType lookupObject) where TLookupType : class, ILookupKey
		{
			if (CompanyFile != null)
			{

                // Refreshes the whole set for TLookupType, not just this id, and only on a miss.
                // It then looks the id up again.
                if (!CompanyFile.TryGetLookupObject(id, out lookupObject))
                {
                    CompanyFile.RefreshCache<TLookupType>();
                }
                return CompanyFile.TryGetLookupObject(id, out lookupObject);
            }
			lookupObject = default(TLookupType);
			return false;
		}

        public bool TryGetReferenceObject<TIBusObjType>(int id, out TIBusObjType lookupObject) where TIBusObjType : class, IBusinessObject
        {
            if (CompanyFile != null)
            {
                // Cloning is tried only on a hit. If ModelUtils.TryToClone fails, the cached
                // instance itself is handed back to the caller.
                var sourceFound = CompanyFile.TryGetReferenceObject<TIBusObjType>(id, out lookupObject);
                if (!sourceFound)
                    return sourceFound;

                //ALWAYS create a new object, since the object retrieved from the cache is a reference
                TIBusObjType targetClone;
                if (ModelUtils.TryToClone(lookupObject, out targetClone))
                {
                    lookupObject = targetClone;
                }

                return sourceFound;
            }
            lookupObject = default(TIBusObjType);
            return false;
        }

        public bool TryGetReferenceObject<TIBusObjType, TServ>(int id, out TIBusObjType lookupObject)
            where TIBusObjType : class, IAggregateRoot
            where TServ : class, IBusinessObjectService<TIBusObjType>
        {
            // Tries the cache first. On a miss it loads by id through a TServ service; once a
            // service exists, the method returns true with whatever GetItemById returned, without
            // cloning.
            if (TryGetReferenceObject(id, out lookupObject))
            {
                return true;
            }

            var service = CreateService<TServ>();

            if (service != null)
            {
                lookupObject = service.GetItemById(id);
                return true;
            }

            lookupObject = default(TIBusObjType);
            return false;
        }       

        public IDictionary<int, T> GetCachedItemMap<T>() where T : class, IEntity
        {
            // Needs an open company file.
            return CompanyFile.GetCachedItemMap<T>();
        }

		protected void InjectReferenceData(IDictionary<SetType, IEnumerable<IBusinessObject>> referenceData, IDictionary<SetType, ObjectSetDetails> setDetailsMap)
		{
			// Works like InjectLookupData, but for business objects, and also needs an open
			// company file.
			foreach (var sendType in referenceData.Keys)
			{
				CompanyFile.InjectReferenceData(sendType, referenceData[sendType], setDetailsMap.GetValueOrNew(sendType));
			}
		}

		public void RefreshLookupDataCache<TLookupType>() where TLookupType : class, ILookupKey
		{
            // These cache operations do nothing when no company file is open.
            CompanyFile?.RefreshCache<TLookupType>();
		}

		public void ClearCache(SetType setType)
		{
            CompanyFile?.ClearCache(setType);
		}

        public void SaveCacheToStorage()
        {
            CompanyFile?.SaveCacheToStorage();
        }

        public void RefreshCache(params SetType[] setTypes)
        {
            CompanyFile?.RefreshCache(setTypes);
        }

		/// <summary>
		/// Exposes the backing list as a read-only sequence.
		/// </summary>
		public IEnumerable<ObjectSetVersion> SetVersions { get { return _setVersions; } }

		protected void AddSetVersion(ObjectSetVersion setVersion)
		{
			_setVersions.Add(setVersion);
		}
        #endregion


        protected IEnumerable<IObjectSetVersion> GetCacheState()
		{
			// Needs an open company file.
			return CompanyFile.GetCacheState();
		}

		#endregion

        public CancellationToken CancellationToken
        {
            // Uses the company file's token source when a file is open, so cancelling there
            // reaches work started through this context. Otherwise it uses the application's
            // token.
            get { return CompanyFile?.CancellationTokenSource.Token ?? this.Application.CancellationTokenSource.Token; }
        }

        /// <summary>
        /// Created by every constructor and disposed in Dispose.
        /// </summary>
        public IUIValidationContext Validation { get; }

		public void InitiateDiagnosticsMode()
		{
            var fullPath = this.Application.GetDiagnosticsLogPath();
		    // If the logger cannot start, nothing else changes. Otherwise the ServiceUsage
		    // decorator behaviour is added, process info is written to the same log path, and the
		    // application is told diagnostics are on.
		    if (!DiagnosticLogger.InitiateDiagnostics(fullPath))
				return;

			DecoratorFactory.AddBehaviour(DecoratorBehaviours.GetBehaviour("ServiceUsage"));
			ProcessInfoLogger.WriteLog(fullPath);
			this.Application.InvokeDiagnosticsChanged(true);
		}

		public void SuspendDiagnosticsMode()
		{
			// Runs without checking whether diagnostics were started. It removes the behaviour,
			// suspends logging and reports diagnostics as off.
			DecoratorFactory.RemoveBehaviour("ServiceUsage");
			DiagnosticLogger.SuspendDiagnostics();
            this.Application.InvokeDiagnosticsChanged(false);
		}

		public int GetHuxleyServerPortNumber(string serverLocatorHost, int serverLocatorPort)
		{
            return this.Application.GetHuxleyServerPortNumber(serverLocatorHost, serverLocatorPort);
		}

        public int GetLibraryPortNumber(string serverLocatorHost, int serverLocatorPort)
        {
            return this.Application.GetLibraryPortNumber(serverLocatorHost, serverLocatorPort);
        }

		public int GetLocalServerPortNumber()
		{
            return this.Application.GetLocalServerPortNumber();
		}

		public int GetLocalLibraryPortNumber()
		{
            return this.Application.GetLocalLibraryPortNumber();
		}

		public Huxley.Library.API.ILibraryService CreateLibraryService(string serverName, int serverLocatorPort)
		{
			// serverLocatorPort is used only to ask the locator for the library port. The service
			// is then created on the port that lookup returns.
			var commonLocalLibraryPortNumber = GetLibraryPortNumber(serverName, serverLocatorPort);
            return this.Application.CreateLibraryService(serverName, commonLocalLibraryPortNumber);
		}

		public int? CompanyFileServerLocatorPort
		{
            // Null when no company file is open.
            get { return CompanyFile?.ServerLocatorPort; }
		}

		public IEnumerable<System.Version> GetInstalledServersVersions(string host, int locatorport)
		{
            return this.Application.GetInstalledServersVersions(host, locatorport);
		}

		#region feature management

		/// <summary>
		/// Static, so all contexts share it.
		/// </summary>
		private readonly static IServiceStatusInfo ServiceStatusInfo = new ServiceStatusInfo();

		public void RetrieveCachedFeatureSettings(Features feature)
		{
			// Features that have extra feature settings are rejected before any property is read.
			if (FeatureMaps.FeatureToFeatureSettingsMap.ContainsKey(feature))
				throw new NotImplementedException("Method does not support caching features with extra feature settings");
			var compProp = (ICompanyPropertyService)CreateService<ICompanyPropertyService>();
		    var propertyName = FeatureMaps.FeatureToPageMap[feature];
			// The stored property must be boolean for this cast. A null result means nothing is
			// stored yet, which the first branch handles.
			var compPropBool = (ICompanyPropertyBool)compProp.GetPropertyByName(propertyName);
		    bool featurePropValue;
		    // A stored true is final once written: a missing property is created from
		    // FeatureIsEnabled, a true value is kept without rechecking, and a false value is
		    // recomputed and written back even if it is unchanged. Example: stored false and
		    // FeatureIsEnabled now true makes the property true, and later calls keep it true.
		    if (compPropBool == null)
		    {
		        featurePropValue = FeatureIsEnabled(feature);
                var prop = compProp.GetNewCompanyPropertyBool(propertyName, featurePropValue);
                compProp.InsertProperty(prop);
		    }
		    else if (compPropBool.Value == true)
		    {
		        featurePropValue = true;
		    }
		    else
		    {
		        featurePropValue = FeatureIsEnabled(feature);
                compPropBool.Value = featurePropValue;
                compProp.UpdateProperty(compPropBool);
            }

            // Whichever branch ran, its result is pushed into the feature manager as IsEnabled.
            FeatureSettingsManager.SetFeatureSetting(feature, "IsEnabled", featurePropValue);
        }

        public void RetrieveFeatureSettings(Features feature)
		{
			// Uses the empty identifier, the same one FeatureIsEnabled checks.
			FeatureSettingsManager.Retrieve(feature, "");
        }

        public void RetrieveFeatureSettings(Features feature, string identifier)
		{
            // A null identifier is turned into the empty string before retrieval.
            FeatureSettingsManager.Retrieve(feature, identifier ?? String.Empty);
        }

		public bool FeatureIsEnabled(Features feature, bool allowNullCompanyFile = false)
		{
			// Without a company file this reports false unless allowNullCompanyFile is true.
			if (!allowNullCompanyFile && (CompanyFile == null))
				return false;

			return FeatureSettingsManager.IsEnabled(feature, "");
		}

		public bool FeatureIsEnabledForCompany(Features feature)
		{
            // The identifier is the licence's data file guid as text. If the file, the licence or
            // the guid is missing, null is passed instead.
            return FeatureSettingsManager.IsEnabled(feature, CompanyFile?.Licence?.DataFileGuid?.ToString());
        }

		public object GetFeatureSetting(Features feature, string setting)
		{
			return FeatureSettingsManager.GetFeatureSetting(feature, setting);
		}

		public bool? GetBoolFeatureSetting(Features feature, string setting)
		{
			return FeatureSettingsManager.GetBoolFeatureSetting(feature, setting);
		}

		public bool GetBoolFeatureSetting(Features feature, string setting, bool defaultValue)
		{
			return FeatureSettingsManager.GetBoolFeatureSetting(feature, setting, defaultValue);
		}

		public void DisableFeature(Features featureToDisable)
		{
			// Only the feature manager's in-memory setting changes; the stored company property
			// that RetrieveCachedFeatureSettings reads is not updated. Nothing happens without a
			// company file.
			if (CompanyFile == null)
				return;

			FeatureSettingsManager.SetFeatureSetting(featureToDisable, "IsEnabled", false);
		}

		#endregion

		#region IUIContext - Tracking

		/// <summary>
		/// Set to Active by the constructors that take a company file or a context.
		/// </summary>
		public TrackPropertyChangeState TrackPropertyChangeState { get; private set; }

        /// <summary>
        /// Suspend and Restore do not nest: one Restore reactivates tracking however many Suspend
        /// calls came before it.
        /// </summary>
        public void SuspendTrackingPropertyChanges()
		{
			this.TrackPropertyChangeState = TrackPropertyChangeState.Suspended;
		}

        public void RestoreTrackingPropertyChanges()
		{
			this.TrackPropertyChangeState = TrackPropertyChangeState.Active;
        }

        #endregion
        #region IUIContext - Presenter

        public IUIViewPresenter Presenter
        {
            get
            {
                if (_presenter == null)
                {
                    // There is no fallback presenter; reads throw until SetPresenter has supplied
                    // one.
                    throw new HuxleyUIException(UIExceptionCode.UIPresenterIsUndefinedForCurrentContext);
                }
                return _presenter;
            }
        }

        public void SetPresenter(IUIViewPresenter presenter)
        {
            // Passing null makes later Presenter reads throw again.
            _presenter = presenter;
        }

        #endregion

        public void SetLinkedView(UIViewType viewType)
        {
            LinkedView = viewType;
        }

        public UIViewType LinkedView { get; private set; }

        public AuthenticationResult GetOAuthResult(OAuthResource resource)
        {
            // Needs an open company file that implements IOAuthResultProvider; otherwise the cast
            // throws. SetOAuthResult has the same requirement.
            return ((IOAuthResultProvider) CompanyFile).GetOAuthResult(resource);
        }

        public void SetOAuthResult(OAuthResource resource, AuthenticationResult authenticationResult)
        {
            ((IOAuthResultProvider)CompanyFile).SetOAuthResult(resource, authenticationResult);
        }

        public IApplicationConfig Config
        {
            get
            {
                // Needs the application to be set, as does HuxleyConfigurationSettings.
                return this.Application.Config;
            }
        }

        public IHuxleyConfigurationSettings HuxleyConfigurationSettings
        {
            get
            {
                return this.Application.HuxleyConfigurationSettings;
            }
        }

        /// <summary>
        /// These status checks use the static ServiceStatusInfo and this context's Version, which
        /// is null without an application.
        /// </summary>
        public bool IsLocalVersionedServerRunning => ServiceStatusInfo.IsLocalVersionedServerRunning(Version);

        public bool AreLocatorAndLibraryServersRunning => ServiceStatusInfo.AreLocatorAndLibraryServersRunning;

        public bool AreCompleteSetOfLocalServersRunning => ServiceStatusInfo.AreCompleteSetOfLocalServersRunning(Version);

        public IUICompanySendEmailProfile CompanySendEmailProfile
        {
            get
            {
                // Uses the same lookup order as the other cached objects. The service lookup reads
                // CompanyPreferences for the default profile id, so preferences must be loadable.
                // Neither ResetCachedObjects nor Dispose clears this cache.
                if (_companySendEmailProfile != null)
                {
                    return _companySendEmailProfile;
                }
                if (CompanyFile == null)
                {
                    return null;
                }
                var companySendEmailProfile = CompanyFile.CompanySendEmailProfile;
                if (companySendEmailProfile == null)
                {
                    var service = this.CreateService<ICompanySendEmailProfileService>();
                    var entity = service?.GetCompanySendEmailProfileByDefaultEmailSenderId((int)CompanyPreferences.DefaultSendEmailProfileId);
                    if (entity == null)
                    {
                        return null;
                    }
                    InjectCompanySendEmailProfile(entity);
                    companySendEmailProfile = CompanyFile.CompanySendEmailProfile;
                }
                ((IUIContextInjector)companySendEmailProfile).SetContext(this);
                _companySendEmailProfile = companySendEmailProfile;
                return _companySendEmailProfile;
            }
        }

        protected void InjectCompanySendEmailProfile(ICompanySendEmailProfile companySendEmailProfile)
        {
            CompanyFile?.InjectCompanySendEmailProfile(companySendEmailProfile);
        }

        public bool IsStpRegistered
        {
            get
            {
                // Recomputed on every read. Preferences must be loaded and marked registered, and
                // the company licence must be activated with a non-empty data file guid.
                // Short-circuiting stops before the licence checks when preferences are null.
                // Example: registered and activated, but with guid Guid.Empty, gives false.
                _isStpRegistered = CompanyPreferences != null && CompanyPreferences.IsStpRegistered && CompanyLicence.IsActivated && CompanyLicence.DataFileGuid.HasValue && CompanyLicence.DataFileGuid.Value != Guid.Empty;
                return _isStpRegistered.Value;
            }
        }

        public bool IsStpPhase2
        {
            get
            {
                // Read through the service on every call. A missing or non-boolean property counts
                // as false.
                var isStpPhase2 = (this.CreateService<ICompanyPropertyService>().GetProperty(KnownCompanyProperty.StpPhase2) as ICompanyPropertyBool)?.Value ?? false;
                return isStpPhase2;
            }
        }

        public bool IsMultiLocation
        {
            get
            {
                //if we have cached the value - just return it
                if (_isMultiLocation.HasValue) return _isMultiLocation.Value;

                //if we are not payroll - we cannot be multi location capable
                if (ProductProfile.ProductCode != ProductCode.PayrollSE)
                {
                    // Any product other than PayrollSE is cached as not multi-location, without
                    // looking at locations.
                    _isMultiLocation = false;
                    return false;
                }

                // On a cache miss, the location lookup is refreshed once and tried again. If
                // locations are found, two or more give true and one gives false. If they are
                // still missing, the location service decides, and its answer is cached.
                var locationsFound = TryGetLookupData<ILocationLookup>(out var locations);
                if (!locationsFound)
                {
                    RefreshLookupDataCache<ILocationLookup>();
                    locationsFound = this.TryGetLookupData(out locations);
                }

                //cache it
                if (locationsFound)
                {
                    _isMultiLocation = locations.Count() > 1;
                }
                else
                {
                    var locationService = this.CreateService<IPresentationLocationService>();
                    _isMultiLocation = locationService.IsMultiLocation();
                }
                return _isMultiLocation.Value;
            }
        }
    }
}
