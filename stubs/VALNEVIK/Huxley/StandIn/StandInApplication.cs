// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Security.Licensing;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.Library.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The application below the UI model, in this process: it opens company files from memory
    /// (one store per path, seeded as a new file on first open) and hands out their services.
    /// There is no server, library server or cloud behind it.
    /// </summary>
    public class StandInApplication : IApplication
    {
        private static readonly Dictionary<string, CompanyFileData> Files =
            new Dictionary<string, CompanyFileData>(StringComparer.OrdinalIgnoreCase);

        private readonly IApplicationLicence _licence;

        public StandInApplication()
        {
            Definitions.Register();
            _licence = Record.Create<IApplicationLicence>(new Dictionary<string, object>
            {
                { nameof(IApplicationLicence.MaxConcurrentUsers), 1 },
                { nameof(IApplicationLicence.ProductVersion), Version },
            });
            ConfigurationSettings = Record.Create<IHuxleyConfigurationSettings>();
            CloudContext = Record.Create<ICloudContext>();
        }

        public IApplicationLicence Licence => _licence;

        public IHuxleyConfigurationSettings ConfigurationSettings { get; }

        public ICloudContext CloudContext { get; }

        public string GetCurrentUserDocumentsPath(bool create)
        {
            return Folder(Environment.SpecialFolder.MyDocuments, false, create);
        }

        public string GetAllUsersDocumentsPath(bool create)
        {
            return Folder(Environment.SpecialFolder.CommonDocuments, false, create);
        }

        public string GetVersionedCurrentUserDocumentsPath(bool create)
        {
            return Folder(Environment.SpecialFolder.MyDocuments, true, create);
        }

        public string GetVersionedAllUsersDocumentsPath(bool create)
        {
            return Folder(Environment.SpecialFolder.CommonDocuments, true, create);
        }

        public string GetCurrentUserApplicationDataPath(bool create)
        {
            return Folder(Environment.SpecialFolder.ApplicationData, true, create);
        }

        public string GetAllUsersApplicationDataPath(bool create)
        {
            return Folder(Environment.SpecialFolder.CommonApplicationData, true, create);
        }

        public string GetAllUsersDocumentsBasePath(bool create)
        {
            return Folder(Environment.SpecialFolder.CommonDocuments, false, create);
        }

        /// <summary>
        /// Opens the company file at the connection's path. The same path gives the same records
        /// for the life of the process; the first open seeds what a new file holds.
        /// </summary>
        public IIntCompanyFile GetCompanyFile(IConnection connection, IServiceFactoryManager serviceFactoryManager, string servicesUrl, string identityProviderUrl)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            if (connection.IsCloudConnection || string.IsNullOrWhiteSpace(connection.LibraryPath))
            {
                return null;
            }

            var path = Path.GetFullPath(connection.LibraryPath);
            CompanyFileData data;
            lock (Files)
            {
                if (!Files.TryGetValue(path, out data))
                {
                    data = new CompanyFileData(path);
                    CompanyFileSeed.Seed(data, Version);
                    Files[path] = data;
                }
            }
            return new StandInCompanyFile(this, connection, data);
        }

        public IServiceBase CreateService(Type serviceType, IIntCompanyFile companyFile)
        {
            return ServiceRegistry.Create(serviceType, companyFile as StandInCompanyFile);
        }

        /// <summary>
        /// Services that need no company file; the stand-in has none of those.
        /// </summary>
        public IServiceBase CreateService(Type serviceType)
        {
            return null;
        }

        public IServiceBase CreateService(Type serviceType, IServiceContext serviceContext)
        {
            return null;
        }

        /// <summary>
        /// Cloud file services are outside services; the stand-in has none.
        /// </summary>
        public TService CreateCollabService<TService>()
        {
            return default(TService);
        }

        /// <summary>
        /// There is no library server; company files are opened by path.
        /// </summary>
        public ILibraryService CreateLibraryService(string host, int libraryPortNo)
        {
            return null;
        }

        public IEnumerable<Version> GetInstalledServersVersions()
        {
            return new[] { Version };
        }

        public IEnumerable<Version> GetInstalledServersVersions(string host, int locatorPort)
        {
            return new[] { Version };
        }

        public Version Version => typeof(StandInApplication).Assembly.GetName().Version;

        public Version FileVersion => Version;

        public string VersionDescription => Version.ToString(2);

        // The stand-in runs in this process, so there are no server ports.
        public int GetHuxleyServerPortNumber(string serverLocatorHost, int serverLocatorPort)
        {
            return 0;
        }

        public int GetLibraryPortNumber(string serverLocatorHost, int serverLocatorPort)
        {
            return 0;
        }

        public int GetLocalServerPortNumber()
        {
            return 0;
        }

        public int GetLocalLibraryPortNumber()
        {
            return 0;
        }

        public int GetLocalServerLocatorPortNumber()
        {
            return 0;
        }

        private string Folder(Environment.SpecialFolder root, bool versioned, bool create)
        {
            var path = Path.Combine(Environment.GetFolderPath(root), "Huxley");
            if (versioned)
            {
                path = Path.Combine(path, VersionDescription);
            }
            if (create && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }
}
