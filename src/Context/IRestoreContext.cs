using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Defines the interface for a presenter context.
    /// </summary>
    public interface IRestoreContext : IUIContext
    {
        /// <summary>
        /// Restore Manager for process the restore.
        /// </summary>
        IRestoreManager RestoreManager { get; }

        /// <summary>
        /// Getter & Setter for the Online/Offline status.
        /// </summary>
        bool IsOnline { get; set; }

        /// <summary>
        /// Getter & Setter for the Server If Online/
        /// </summary>
        string Server { get; set; }

        /// <summary>
        /// Getter & Setter for the Portno if online
        /// </summary>
        int PortNo { get; set; }

        /// <summary>
        /// Getter for the LibraryService
        /// </summary>
        ILibraryService LibraryService { get; }

        /// <summary>
        /// Getter for the CloudFileClientService
        /// </summary>
        ICloudFileClientService CloudFileClientService { get; }

        /// <summary>
        /// Method to create a connection based on the Restore dialog settings.
        /// </summary>
        /// <param name="connection">Connection Object</param>
        /// <returns>UI Company Object</returns>
        IUICompanyFile GetCompanyFile(IConnection connection);

        /// <summary>
        /// Determines if the database/filename the user has entered is reserved by SQL Server.
        /// </summary>
        /// <param name="fileName">The filename to check.</param>
        /// <returns>True if the name is reserved, otherwise false.</returns>
        bool IsDatabaseNameReservedWord(string fileName);

        /// <summary>
        /// Returns The Guid of a given File Name.
        /// </summary>
        /// <param name="companyfile"> string FilePath</param>
        /// <returns> DataFile Guid </returns>
        string GetDataFileGuid(string companyfile);

        /// <summary>
        /// Creates a service within the context of a company file.
        /// </summary>
        /// <typeparam name="TService">The service type to create</typeparam>
        /// <param name="companyFile">The company file context to create the service in</param>
        TService CreateService<TService>(IUICompanyFile companyFile)
            where TService : class, IServiceBase;
    }
}
