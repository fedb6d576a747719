/*
 * Declares the services a company-file check-in UI context hands out: a sync-link creation
 * service, a file sync service, and a library service picked by the given server address.
 */
using Huxley.Sync.Client;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface ICheckInCompanyFileContext : IUIContext
    {
        ISyncLinkCreationService GetSyncLinkCreationService();
        ILibraryService GetLibraryService(UILibraryServerAddress libraryServerAddress);
        IFileSyncService GetFileSyncService();
    }
}
