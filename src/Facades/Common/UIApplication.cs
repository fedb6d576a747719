/*
 * Wraps the API application object for the UI layer: most members forward to the wrapped business
 * object, while the company files and services it hands out go through the decorator factory
 * first. GetCompanyFile resolves cloud connections through the collaboration service's company
 * list, then wraps the result in a UI company file that points back to this instance and starts
 * with a home-screen context. The layout, log and data folder helpers create their folders on
 * demand. The previous-version layout lookup scans sibling version folders under local application
 * data. Per-instance lazies hold a shared cancellation source and the version suffix setting, and
 * ApplicationConfig caches app settings by name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Huxley.ApplicationServices.Security.Services;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.NetworkCommunication;
using VALNEVIK.Huxley.API.Security.Cache;
using VALNEVIK.Huxley.API.Security.Licensing;
using VALNEVIK.Huxley.API.Services.Base;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Core.ServiceLocation;
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Decorators;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Framework.Persistence;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Connection;
using VALNEVIK.Huxley.UI.Model.Logic.Common;
using VALNEVIK.Huxley.UI.Model.Logic.Connection;
using VALNEVIK.Huxley.UI.Model.Persistence;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.CollectionExtensions;
using VALNEVIK.Huxley.Utilities.Context;
using VALNEVIK.Huxley.Utilities.ServiceContext;
using VALNEVIK.Huxley.VersionIndependent.Utilities.FileSystem;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{

    /// <summary>
    /// This is the default UIApplication wrapper class.
    /// It wraps the IApplication interface from the API.
    /// </summary>
    public class UIApplication : UIObject<IApplication>, IUIApplication
    {
        #region private fields

        /// <summary>
        /// Built on the first read of Licence and released by Cleanup, after which the next read
        /// builds a new one.
        /// </summary>
        private IUIApplicationLicence _licence;
        
        /// <summary>
        /// Created only when CancellationTokenSource is first read; every later read returns the
        /// same source.
        /// </summary>
        private readonly Lazy<CancellationTokenSource> _cancellationTokenSource = new Lazy<CancellationTokenSource>();

        private bool _loggedIntoCloud;
        /// <summary>
        /// Folder below the per-user local application data directory that holds one subfolder per
        /// version, scanned by GetPreviousVersionSavedLayoutPath.
        /// </summary>
        private const string ARLocalAppDataBasePath = @"VALNEVIK\AccountRight";
        /// <summary>
        /// Subfolder appended to a previous version's folder to reach its saved layouts.
        /// </summary>
        private const string LayoutPathName = "Layouts";
        /// <summary>
        /// Subfolder of the saved layout path used by GetResetLayoutFilePath.
        /// </summary>
        private const string ResetLayoutPathName = "Reset";

        #endregion

        #region ctor

        public UIApplication(IApplication application, IServiceFactoryManagerProvider serviceFactoryManagerProvider) : base(application)
        {
            ServiceFactoryManagerProvider = serviceFactoryManagerProvider;
            // Processes are looked up by the current process's name, so the count includes this
            // process; with one other copy open it gives 2. The count is taken once, here, and is
            // never refreshed.
            var runningInstances = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            InstancesRunning = runningInstances.Length;
            // One config object per application instance, exposed through Config for the life of
            // this object.
            _applicationConfig = new ApplicationConfig();
        }
        #endregion

        public IServiceFactoryManagerProvider ServiceFactoryManagerProvider { get; set; }

        #region IUIApplication Members

        // LICENCE

        //licence associated with this application instance
        public IUIApplicationLicence Licence 
        { 
            get
            {
                // A null field means the licence has not been built yet or has been cleared by
                // Cleanup.
                if (_licence == null)
                {
                    _licence = this.BuildUIObject<IApplicationLicence, UIApplicationLicence>(BusinessObject.Licence);
                }

                return _licence;
            }
        }

        public IHuxleyConfigurationSettings HuxleyConfigurationSettings
        {
            get { return BusinessObject.ConfigurationSettings; }
        }

        public ICloudContext CloudContext
        {
            get {return BusinessObject.CloudContext;}
        }

        /// <summary>
        /// Each path getter passes create straight to the business object, which decides what
        /// create does.
        /// </summary>
        public string GetCurrentUserDocumentsPath(bool create)
        {
            return BusinessObject.GetCurrentUserDocumentsPath(create);
        }

        public string GetAllUsersDocumentsPath(bool create)
        {
            return BusinessObject.GetAllUsersDocumentsPath(create);
        }

        public string GetVersionedCurrentUserDocumentsPath(bool create)
        {
            return BusinessObject.GetVersionedCurrentUserDocumentsPath(create);
        }

        public string GetVersionedAllUsersDocumentsPath(bool create)
        {
            return BusinessObject.GetVersionedAllUsersDocumentsPath(create);
        }

        public string GetCurrentUserApplicationDataPath(bool create)
        {
            return BusinessObject.GetCurrentUserApplicationDataPath(create);
        }

        public string GetAllUsersApplicationDataPath(bool create)
        {
            return BusinessObject.GetAllUsersApplicationDataPath(create);
        }

        public string GetAllUsersDocumentsBasePath(bool create)
        {
            return BusinessObject.GetAllUsersDocumentsBasePath(create);
        }

        public IUICompanyFile GetCompanyFile(IConnection connection)
        {
            // Null when no provider is set, and that null is then passed on to the business
            // object.
            var serviceFactoryManager = ServiceFactoryManagerProvider?.GetServiceFactoryManager(connection);

            IIntCompanyFile intCompanyFile;

            if(connection.IsCloudConnection)
            {
                // SingleOrDefault gives null when no listed company file has the connection's id,
                // and throws when more than one has it.
                var company = CreateCollabService<ICloudFileClientService>().ListCompanyFiles().SingleOrDefault(t => t.Id == connection.GetCompanyFileId());

                if(company == null)
                {
                    throw new HuxleyApplicationException(ExceptionCodes.CouldNotCreateCompanyFileFromCoh);
                }

                intCompanyFile = BusinessObject.GetCompanyFile(
                    connection,
                    serviceFactoryManager,
                    company.ServiceLocationTraits.ServicesUrl,
                    company.ServiceLocationTraits.IdentityProviderUrl) as IIntCompanyFile;
            }
            else
            {
                // Non-cloud connections pass no services or identity provider URLs.
                intCompanyFile = BusinessObject.GetCompanyFile(connection, serviceFactoryManager, null, null) as IIntCompanyFile;
            }

            // A result that is null or not an IIntCompanyFile yields null before any decoration.
            if (intCompanyFile == null) return null;

            // call the decorator factory to decorate the company file
            intCompanyFile = DecoratorFactory.GetDecoratedEntity(intCompanyFile);
            // Set after decoration, so the flag is on the decorated object that the UI wrapper
            // holds.
            intCompanyFile.ProxyServiceRequired = !connection.IsForInProcOrNetworkMode;

            var uiCompanyFile = this.BuildUIObject<IIntCompanyFile, UICompanyFile>(intCompanyFile);
            // The back reference is set before the home-screen context below is created.
            uiCompanyFile.Application = this;

            var context = uiCompanyFile.GetNewContext(UIViewType.HomeScreen);
            uiCompanyFile.SetContext(context);

            return uiCompanyFile;
        }

        // SERVICES

        // creates an IService object for the IUICompanyFile given
        public IService CreateService(Type serviceType, IUICompanyFile companyFile)
        {
            // Nothing here checks for null: the company file's business object is passed straight
            // in, and the decorated result is cast to IService.
            var service = BusinessObject.CreateService(serviceType, companyFile.BusinessObject);
            return (IService)DecoratorFactory.GetDecoratoredService(serviceType, service);
        }

        public IServiceBase CreateService(Type serviceType)
        {
            var service = BusinessObject.CreateService(serviceType);

            // A null service is returned without decoration, and a null serviceType returns the
            // raw service undecorated.
            if (service == null) return null;

            if (serviceType == null) return service;
            return DecoratorFactory.GetDecoratoredService(serviceType, service);
        }

        public IServiceBase CreateService(Type serviceType, IServiceContext serviceContext) 
        {
            // Same null handling as the overload without a context.
            var service = BusinessObject.CreateService(serviceType, serviceContext);
            if (service == null) return null;

            if (serviceType == null) return service;
            return DecoratorFactory.GetDecoratoredService(serviceType, service);
        }


        public TService CreateService<TService>(IUICompanyFile companyFile) where TService : class, 
            IServiceBase
        {

            // This is a direct cast, so a decorated service that does not implement TService
            // throws InvalidCastException instead of giving null.
            return (TService) CreateService(typeof (TService), companyFile);
        }

        public TService CreateService<TService>() where TService : class, 
            IServiceBase
        {
          return (TService)CreateService(typeof(TService)); 
        }


        public TService CreateService<TService>(IServiceContext serviceContext) where TService : class, 
           IServiceBase
        {
           
            return (TService)CreateService(typeof(TService), serviceContext);
        }

        public TService CreateCollabService<TService>()
        {
            // Collaboration services are returned as created, without decoration.
            return BusinessObject.CreateCollabService<TService>();
        }

        public ILibraryService CreateLibraryService(string host, int libraryPortNo)
        {
            return BusinessObject.CreateLibraryService(host, libraryPortNo);
        }

        public IEnumerable<Version> GetInstalledServersVersions()
        {
            return BusinessObject.GetInstalledServersVersions();
        }

        public IEnumerable<Version> GetInstalledServersVersions(string host, int locatorport)
        {
            return BusinessObject.GetInstalledServersVersions(host, locatorport);
        }

        public Version Version
        {
            get { return BusinessObject.Version; }
        }

        public Version FileVersion
        {
            get { return BusinessObject.FileVersion; }
        }

        public string VersionDescription
        {
            get { return BusinessObject.VersionDescription; }
        }

        #endregion

        #region Context and View creation

        /// <summary>
        /// Func call to generate new instances of UIContext
        /// </summary>
        public IUIContext GetNewContext(UIViewType viewType)
        {
            // Maps the view type to a context type; a view type with no mapping throws
            // NoRuleForMakingDesiredUIContext.
            var contextType = UIContextMapping.GetContextType(viewType);

            if (contextType == null)
            {
                throw new HuxleyUIException(UIExceptionCode.NoRuleForMakingDesiredUIContext);
            }

            // The factory is given this application; an instance that is not an IUIContext throws
            // ContextTypeIsNotAIUIContext.
            var context = Factory.CreateInstance(contextType, this) as IUIContext;

            if (context == null)
            {
                throw new HuxleyUIException(UIExceptionCode.ContextTypeIsNotAIUIContext);
            }

            return context;
        }
        #endregion


        public event EventHandler CloudLoginStatusChanged;
        public bool LoggedIntoCloud
        {
            get { return _loggedIntoCloud; }
            set
            {
                _loggedIntoCloud = value;
                // Raised on every set, even when the value is unchanged, with null event
                // arguments.
                CloudLoginStatusChanged?.Invoke(this, null);
            }
        }

        public int InstancesRunning { get; private set; }

        /// <summary>
        /// Fixed at true for this application.
        /// </summary>
        public bool IsOnlineProduct => true;

        public override void Cleanup()
        {
            // The licence is cleaned up only if it was built, then cleared so that a later read of
            // Licence builds a fresh one.
            _licence?.Cleanup();
            _licence = null;
            base.Cleanup();
        }

        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // Lazy's default mode creates only one source even when several threads read at
                // once.
                return _cancellationTokenSource.Value;
            }
        }

        /// <summary>
        /// The port lookups forward to the business object unchanged.
        /// </summary>
        public int GetHuxleyServerPortNumber(string serverLocatorHost, int serverLocatorPort)
        {
            return BusinessObject.GetHuxleyServerPortNumber(serverLocatorHost, serverLocatorPort);
        }

        public int GetLibraryPortNumber(string serverLocatorHost, int serverLocatorPort)
        {
            return BusinessObject.GetLibraryPortNumber(serverLocatorHost, serverLocatorPort);
        }

        public int GetLocalServerPortNumber()
        {
            return BusinessObject.GetLocalServerPortNumber();
        }

        public int GetLocalLibraryPortNumber()
        {
            return BusinessObject.GetLocalLibraryPortNumber();
        }

        public int GetLocalServerLocatorPortNumber()
        {
            return BusinessObject.GetLocalServerLocatorPortNumber();
        }

        public string GetLocalApplicationDataVersionPath(bool create)
        {
            // Only this getter honours create; the log and layout getters below always create
            // their folder.
            var path = AppFolder.GetAppFolderPath(AppFolderType.Data, AppContextType.ApplicationStartup);
            if (create)
            {
                EnsurePathExists(path);
            }
            return path;
        }

        public string GetDiagnosticsLogPath()
        {
            var path = AppFolder.GetAppFolderPath(AppFolderType.Log, AppContextType.ApplicationStartup);
            EnsurePathExists(path);
            return path;
        }

        public string GetSavedLayoutPath()
        {
            // Also the parent of the reset layout folder.
            var path = AppFolder.GetAppFolderPath(AppFolderType.Layout, AppContextType.ApplicationStartup);
            EnsurePathExists(path);
            return path;
        }

        public string GetPreviousVersionSavedLayoutPath()
        {
            try
            {
                var arRootPath = GetLocalUserArRootPath();
                // GetDirectories returns full paths. A missing root folder throws, which ends in
                // the catch below and gives null.
                var dirs = Directory.GetDirectories(arRootPath);

                // Without a suffix every folder is considered; with one, only folders that end in
                // it, and the suffix is trimmed before parsing.
                var hasSuffix = !string.IsNullOrWhiteSpace(_versionSuffix.Value);
                // ToString(2) keeps only major and minor, so version 19.3.x gives 19.3.
                // A failure here falls through to the catch and gives null.
                var currentVersionMajorMinor = Version.Parse(GetApplicationVersion().ToString(2));
                var list = new List<KeyValuePair<Version, string>>();
                foreach (var item in dirs)
                {
                    var folderName = item;
                    if(hasSuffix && !folderName.EndsWith(_versionSuffix.Value))
                    {
                        continue;
                    }
                    if(hasSuffix)
                    {
                        // TrimEnd removes trailing characters that appear anywhere in the suffix,
                        // repeating until it reaches a character that is not in it.
                        folderName = folderName.TrimEnd(_versionSuffix.Value.ToCharArray());
                    }

                    Version parsed;
                    // Only the last path segment is parsed. Folders that are not versions are
                    // skipped, and so are the current version and any newer one.
                    var versionName = folderName.Substring(folderName.LastIndexOf('\\') + 1);
                    if(Version.TryParse(versionName, out parsed))
                    {
                        if(parsed >= currentVersionMajorMinor)
                        {
                            continue;
                        }
                        // Example: with current version 19.3, folders 19.1 and 19.2 are kept,
                        // while 19.3.1 and 20.0 are skipped.
                        list.Add(new KeyValuePair<Version, string>(parsed, versionName));
                    }
                }

                // When no older version folder exists, the result is null.
                if (!list.Any())
                {
                    return null;
                }
                // Picks the highest version below the current one and keeps its folder name as
                // found.
                var prevVersion = list.OrderBy(a => a.Key).Last().Value;
                if(hasSuffix)
                {
                    // The suffix trimmed before parsing is added back so the path names the folder
                    // on disk.
                    prevVersion = $"{prevVersion}{_versionSuffix.Value}";
                }
                var prevVersionPath = Path.Combine(arRootPath, prevVersion);
                prevVersionPath = Path.Combine(prevVersionPath, LayoutPathName);
                // The Layouts folder is created if absent, so a non-null result always names an
                // existing directory.
                EnsurePathExists(prevVersionPath);
                return prevVersionPath;
            }
            catch (Exception)
            {
                // Any failure in the scan, including folder access errors, is reported as null
                // instead of being thrown.
                return null;
            }
        }

        public string GetResetLayoutFilePath()
        {
            // GetSavedLayoutPath has already created the parent folder.
            var layoutPath = GetSavedLayoutPath();
            layoutPath = Path.Combine(layoutPath, ResetLayoutPathName);
            EnsurePathExists(layoutPath);
            return layoutPath;
        }

        private static readonly Version _applicationVersion;
        /// <summary>
        /// Read from the VersionSuffix app setting once per instance, on first use.
        /// </summary>
        private readonly Lazy<string> _versionSuffix = new Lazy<string>(() => ConfigurationHelper.GetAppSettingStatic<string>("VersionSuffix"));
        private readonly ApplicationConfig _applicationConfig;

        static UIApplication()
        {
            // Taken from the assembly that contains this class, once per process.
            _applicationVersion = Assembly.GetExecutingAssembly().GetName().Version;
        }

        private Version GetApplicationVersion()
        {
            return _applicationVersion;
        }

        private string GetLocalUserArRootPath()
        {
            var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            return Path.Combine(appDataPath, ARLocalAppDataBasePath);

        }
        private void EnsurePathExists(string path)
        {
            // Directory.CreateDirectory also creates any missing parent folders.
            if(Directory.Exists(path))
            {
                return;
            }

            Directory.CreateDirectory(path);
        }

        public void InvokeDiagnosticsChanged(bool state)
        {
            // Passes the new diagnostic state to subscribers and does nothing when there are none.
            DiagnosticModeChanged?.Invoke(this, state);
        }
        public event DiagnosticEventHandler DiagnosticModeChanged;
        public IApplicationConfig Config => _applicationConfig;
    }

    /// <summary>
    /// Exposes app settings as typed properties, each read through a per-instance cache keyed by
    /// setting name.
    /// </summary>
    public class ApplicationConfig : IApplicationConfig
    {
        public ApplicationConfig()
        {
        }

        private readonly ConcurrentDictionary<string, object> _configSettings = new ConcurrentDictionary<string, object>();

        private T GetConfigSetting<T>(string configName, T defaultValue = default(T))
        {
            // The app setting is read on every call because it is the GetOrAdd value argument, but
            // only the first value stored under a name is ever returned. The cast assumes a name
            // is always read as the same type.
            return (T)_configSettings.GetOrAdd(configName, ConfigurationHelper.GetAppSettingStatic(configName, defaultValue));
        }

        /// <summary>
        /// Settings without an explicit default pass default(T): false, null or 0.
        /// </summary>
        public bool RunNewStack => this.GetConfigSetting<bool>(nameof(RunNewStack));

        public string LiveSuperBrowserUrl => this.GetConfigSetting<string>(nameof(LiveSuperBrowserUrl));

        /// <summary>
        /// The key is spelled NZGSTOnlineUrl, unlike the property name.
        /// </summary>
        public string NZGstOnlineUrl => this.GetConfigSetting<string>("NZGSTOnlineUrl");
        public string BASOnlineUrl => GetConfigSetting<string>(nameof(BASOnlineUrl));

        public int FeatureSetMask => this.GetConfigSetting<int>(nameof(FeatureSetMask));

        public bool AllowV19MulticurrencyMigration => this.GetConfigSetting<bool>(nameof(AllowV19MulticurrencyMigration));
        
        public bool IsTelemetryEnabled => this.GetConfigSetting<bool>(nameof(IsTelemetryEnabled));
        
        /// <summary>
        /// Passes true as the default value when reading this setting.
        /// </summary>
        public bool PauseOpenTransactionTelemetry => this.GetConfigSetting<bool>(nameof(PauseOpenTransactionTelemetry), true);
        
        /// <summary>
        /// The type is inferred from the default value true, so this reads a bool.
        /// </summary>
        public bool ItemValueAsForeign => this.GetConfigSetting(nameof(ItemValueAsForeign), true);
    }
}
