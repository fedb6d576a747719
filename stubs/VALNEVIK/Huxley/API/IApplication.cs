// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Security.Licensing;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.Library.API;

namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// The application below the UI: licence, configuration, folders, company files and services.
    /// </summary>
    public interface IApplication
    {
        IApplicationLicence Licence { get; }

        IHuxleyConfigurationSettings ConfigurationSettings { get; }

        ICloudContext CloudContext { get; }

        string GetCurrentUserDocumentsPath(bool create);

        string GetAllUsersDocumentsPath(bool create);

        string GetVersionedCurrentUserDocumentsPath(bool create);

        string GetVersionedAllUsersDocumentsPath(bool create);

        string GetCurrentUserApplicationDataPath(bool create);

        string GetAllUsersApplicationDataPath(bool create);

        string GetAllUsersDocumentsBasePath(bool create);

        IIntCompanyFile GetCompanyFile(IConnection connection, IServiceFactoryManager serviceFactoryManager, string servicesUrl, string identityProviderUrl);

        IServiceBase CreateService(Type serviceType, IIntCompanyFile companyFile);

        IServiceBase CreateService(Type serviceType);

        IServiceBase CreateService(Type serviceType, IServiceContext serviceContext);

        TService CreateCollabService<TService>();

        ILibraryService CreateLibraryService(string host, int libraryPortNo);

        IEnumerable<Version> GetInstalledServersVersions();

        IEnumerable<Version> GetInstalledServersVersions(string host, int locatorPort);

        Version Version { get; }

        Version FileVersion { get; }

        string VersionDescription { get; }

        int GetHuxleyServerPortNumber(string serverLocatorHost, int serverLocatorPort);

        int GetLibraryPortNumber(string serverLocatorHost, int serverLocatorPort);

        int GetLocalServerPortNumber();

        int GetLocalLibraryPortNumber();

        int GetLocalServerLocatorPortNumber();
    }
}
