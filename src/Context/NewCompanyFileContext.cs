/*
 * Supports creating a new company file by exposing the application licence and recording a new
 * online file in a local cache of library file entries. A static helper maps the creation settings
 * into a display record. The save method then appends that record to the cache the context
 * created.
 */
using VALNEVIK.Huxley.API.Security.Licensing;
using VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService;
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class NewCompanyFileContext : UIContext, INewCompanyFileContext
    {
        /// <summary>
        /// One cache instance per context, created in the constructor and used by
        /// SaveOnlineFilesInfo.
        /// </summary>
        private readonly ILibraryOnlineFileInfoCache _libraryOnlineFileInfoCache;

        public NewCompanyFileContext(IUIApplication application) : base(application)
        {
            _libraryOnlineFileInfoCache = new LibraryOnlineFileInfoCache();
        }

        public IApplicationLicence ApplicationLicence
        {
            get { return Application.Licence.BusinessObject; }
        }

        public void SaveOnlineFilesInfo(INewCompanyFileSettings companyFileSettings)
        {
            _libraryOnlineFileInfoCache.AppendFileToExistingCache(CreateOnlineFileInfo(companyFileSettings));
        }

        /// <summary>
        /// Static, so the mapping can be used without a context. LastAccessed is left null and
        /// IsReadOnly false for the new file. SchemaVersion must not be null, because its Major and
        /// Minor are read directly.
        /// </summary>
        public static CloudFileDisplayInfo CreateOnlineFileInfo(INewCompanyFileSettings companyFileSettings)
        {
            var fileInfo = new CloudFileDisplayInfo
            {
                Id = companyFileSettings.OnlineCompanyFileId,
                DisplayName = companyFileSettings.CloudFileDisplayName,
                CompanyName = companyFileSettings.CompanyName,
                SerialNumber = companyFileSettings.SerialNumber,
                ProductLevel = companyFileSettings.ProductCode,
                LastAccessed = null,
                SchemaVersionMajor = companyFileSettings.SchemaVersion.Major,
                SchemaVersionMinor = companyFileSettings.SchemaVersion.Minor,
                IsReadOnly = false,
                Version = "TBA"
            };
            return fileInfo;
        }
    }
}
