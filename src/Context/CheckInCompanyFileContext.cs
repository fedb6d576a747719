/*
 * Gives the company file check-in workflow access to three services: one for creating sync links,
 * one for file sync, and a library service. The file sync service is assembled here from two
 * collaboration services. The library service is reached through a UI server address. The context
 * can be seeded either from the application or from a single company file, and its service getters
 * delegate to the base context's factories.
 */
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;
using Huxley.Sync.Client;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.Collaboration.Extensions;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Framework.EntityTypeConverters;
using VALNEVIK.Huxley.UI.Framework.FileProcessors;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class CheckInCompanyFileContext : UIContext, ICheckInCompanyFileContext
    {
        public CheckInCompanyFileContext(IUIApplication application)
            : base(application)
        {
        }

        public CheckInCompanyFileContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        public ISyncLinkCreationService GetSyncLinkCreationService()
        {
            // The true argument is handed through unchanged to the base context's generic service
            // factory.
            return CreateService<ISyncLinkCreationService>(true);
        }

        public IFileSyncService GetFileSyncService()
        {
            // FileSyncService takes the cloud sync service first and the cloud file client service
            // second, each created through the base context's collaboration factory.
            return new FileSyncService(CreateCollabService<ICloudSyncService>(),
                CreateCollabService<ICloudFileClientService>());
        }

        public ILibraryService GetLibraryService(UILibraryServerAddress libraryServerAddress)
        {
            // Only the address and port of the UI address object are forwarded to the base
            // context's library service factory.
            return CreateLibraryService(libraryServerAddress.Address, libraryServerAddress.Port);
        }
    }
}
