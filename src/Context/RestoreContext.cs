/*
 * Supplies the services a restore screen needs, creating each one on first use and keeping it for
 * the life of the context. IsOnline, true by default, chooses between a cloud restore manager and
 * a local or network one. Each manager is cached in its own field, so switching the flag back and
 * forth reuses earlier instances. Server name and port fall back to values from
 * ClientNetworkHelper when unset, and the library service is built from them on first access.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Core;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class RestoreContext : UIContext, IRestoreContext
    {
        int _portNo;
        string _server;
        ILibraryService _libraryService;
        ICloudFileClientService _cloudFileClientService;
        public bool IsOnline { get; set; } = true;

        public RestoreContext(IUIApplication application) : base(application)
        {
        }

        public IRestoreManager RestoreManager
        {
            get
            {
                return IsOnline ? _cloudRestoreManager ?? (_cloudRestoreManager = new CloudRestoreManager(this)) 
                : _clientServerRestoreManager ?? (_clientServerRestoreManager = new LocalOrNetworkRestoreManager(this));
            }
        }

        public string Server
        {
            get
            {
                // Null or empty counts as unset, so assigning either makes the next read look the
                // local server name up again.
                if (String.IsNullOrEmpty(_server))
                {
                    _server = ClientNetworkHelper.GetLocalServerName();
                }
                return _server;
            }
            set
            {
                _server = value;
                
            }
        }

        public int PortNo
        {
            get
            {
                // Zero counts as unset, so an assigned port of 0 is replaced by the locator port
                // on the next read.
                if (_portNo == 0)
                {
                    _portNo = ClientNetworkHelper.GetLocalServerLocatorPortNumber();
                }
                return _portNo;
            }
            set { _portNo = value; }
        }

        /// <summary>
        /// Built once from Server and PortNo as they stand at first access; later changes to either
        /// do not rebuild it.
        /// </summary>
        public ILibraryService LibraryService => _libraryService ?? (_libraryService = CreateLibraryService(Server, PortNo));

        CloudRestoreManager _cloudRestoreManager;
        LocalOrNetworkRestoreManager _clientServerRestoreManager;

        public ICloudFileClientService CloudFileClientService
        {
            // Returns null whenever LoggedIntoCloud is false, even if a service was created
            // earlier; otherwise the service is created once and reused.
            get { return LoggedIntoCloud ? _cloudFileClientService ?? (_cloudFileClientService = this.CreateCollabService<ICloudFileClientService>()) : null; }
        }

        public IUICompanyFile GetCompanyFile(IConnection connection)
        {
            return Application.GetCompanyFile(connection);
        }

        public TService CreateService<TService>(IUICompanyFile companyFile)
           where TService : class, Huxley.API.Services.Core.IServiceBase
        {
            return Application.CreateService<TService>(companyFile);
        }

        public bool IsDatabaseNameReservedWord(string fileName)
        {
            // Passing false resolves to a different CreateService overload, not the company-file
            // one declared here.
            return CreateService<Huxley.API.Services.Helpers.NewCompanyFileService.INewCompanyFileServiceHelper>(
                false).IsDatabaseNameReservedWord(fileName);
        }
       
        public string GetDataFileGuid(string filePath)
        {
            // Delegates to whichever restore manager IsOnline currently selects.
            return RestoreManager.GetDataFileGuid(filePath);
        }
    }
}
