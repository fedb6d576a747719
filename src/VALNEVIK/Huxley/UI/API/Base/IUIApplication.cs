/*
 * Declares the application-wide surface the screens work against. It covers the licence and
 * configuration, per-user and all-users folder paths, company files reached by connection, and new
 * contexts for a view type. It also creates services for the application, a company file or a
 * given service context, and gives the installed versions and port numbers of local or remote
 * servers found through a server locator. Typed service factories require a class implementing
 * IServiceBase, while the Type-based ones return IService or IServiceBase.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Services.Base;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The running program as the screens see it: its licence, services, folders, servers and
    /// company files.
    /// </summary>
    public interface IUIApplication
    {
        IUIApplicationLicence Licence { get; }

        IHuxleyConfigurationSettings HuxleyConfigurationSettings { get; }

        ICloudContext CloudContext { get; }

        IApplicationConfig Config { get; }

        /// <summary>
        /// Each folder getter with a create flag lets the caller ask for the folder to exist; the
        /// layout, log and reset-file getters take no flag.
        /// </summary>
        string GetCurrentUserDocumentsPath(bool create);

        string GetAllUsersDocumentsPath(bool create);

        string GetVersionedCurrentUserDocumentsPath(bool create);

        string GetVersionedAllUsersDocumentsPath(bool create);

        string GetCurrentUserApplicationDataPath(bool create);

        string GetAllUsersApplicationDataPath(bool create);

        string GetAllUsersDocumentsBasePath(bool create);

        string GetLocalApplicationDataVersionPath(bool create);

        string GetDiagnosticsLogPath();

        string GetSavedLayoutPath();

        string GetPreviousVersionSavedLayoutPath();

        string GetResetLayoutFilePath();

        IUICompanyFile GetCompanyFile(IConnection connection);

        IUIContext GetNewContext(UIViewType viewType);

        /// <summary>
        /// Only this overload is tied to a company file and returns IService; the others return
        /// IServiceBase.
        /// </summary>
        IService CreateService(Type serviceType, IUICompanyFile companyFile);

        IServiceBase CreateService(Type serviceType);

        IServiceBase CreateService(Type serviceType, IServiceContext serviceContext);

        TService CreateService<TService>(IUICompanyFile companyFile) where TService : class, IServiceBase;

        TService CreateService<TService>() where TService : class, IServiceBase;

        TService CreateService<TService>(IServiceContext serviceContext) where TService : class, IServiceBase;

        /// <summary>
        /// Unlike the other typed factories, this one puts no constraint on TService.
        /// </summary>
        TService CreateCollabService<TService>();

        ILibraryService CreateLibraryService(string host, int libraryPortNo);

        IEnumerable<Version> GetInstalledServersVersions();

        /// <summary>
        /// With no arguments the versions are read locally; this overload asks the server locator
        /// at the given host and port.
        /// </summary>
        IEnumerable<Version> GetInstalledServersVersions(string host, int locatorport);

        Version Version { get; }

        string VersionDescription { get; }

        bool LoggedIntoCloud { get; set; }

        bool IsOnlineProduct { get; }

        CancellationTokenSource CancellationTokenSource { get; }

        /// <summary>
        /// The server and library ports come either from a server locator host and port or from the
        /// local machine.
        /// </summary>
        int GetHuxleyServerPortNumber(string serverLocatorHost, int serverLocatorPort);

        int GetLibraryPortNumber(string serverLocatorHost, int serverLocatorPort);

        int GetLocalServerPortNumber();

        int GetLocalLibraryPortNumber();

        void InvokeDiagnosticsChanged(bool state);
    }
}
