// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Configuration;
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
            // The library server of this machine runs beside the application.
            new LibraryService();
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
        /// for the life of the process; they are kept in the file, which is read when it is there
        /// and seeded with what a new file holds when it is not.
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
                // A file changed on disk since these records wrote it (a restore over it) is read
                // again; a file not on disk is new.
                if (!Files.TryGetValue(path, out data) || (File.Exists(path) && File.GetLastWriteTimeUtc(path) != data.WrittenAt))
                {
                    if (File.Exists(path))
                    {
                        data = CompanyFileStore.Read(path);
                    }
                    else
                    {
                        data = new CompanyFileData(path);
                        CompanyFileSeed.Seed(data, Version);
                    }
                    data.WriteToFile();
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
        /// Services that need no company file.
        /// </summary>
        public IServiceBase CreateService(Type serviceType)
        {
            return ServiceRegistry.Create(serviceType, this);
        }

        public IServiceBase CreateService(Type serviceType, IServiceContext serviceContext)
        {
            return ServiceRegistry.Create(serviceType, this);
        }

        /// <summary>
        /// The online file services, answered on this machine.
        /// </summary>
        public TService CreateCollabService<TService>()
        {
            return new CloudFileClientService() is TService service ? service : default(TService);
        }

        /// <summary>
        /// The library server of this machine; company files are opened by path.
        /// </summary>
        public ILibraryService CreateLibraryService(string host, int libraryPortNo)
        {
            return new LibraryService();
        }

        /// <summary>
        /// The path of the company file open in this process under the id; null when none is.
        /// </summary>
        public static string FindLocalFilePath(Guid companyFileId)
        {
            lock (Files)
            {
                foreach (var data in Files.Values)
                {
                    if (data.Id == companyFileId)
                    {
                        return data.Path;
                    }
                }
            }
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

        // The stand-in runs in this process, so there are no server ports; the locator port is the
        // one this machine's settings give the client.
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
            return int.TryParse(ConfigurationManager.AppSettings["ServerLocatorPort"], out var port) ? port : 0;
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
