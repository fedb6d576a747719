using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Context;

namespace VALNEVIK.Huxley.UI.Model
{
    /// <summary>
    /// Maps each view type to the context class that serves its screen.
    /// </summary>
    public static class UIContextMapping
    {
        private static readonly Dictionary<UIViewType, Type> ContextTypes = new Dictionary<UIViewType, Type>
        {
            { UIViewType.MdiParentView, typeof(MdiParentContext) },
            { UIViewType.HomeScreen, typeof(MdiParentContext) },
            { UIViewType.Welcome, typeof(WelcomeContext) },
            { UIViewType.UserLogin, typeof(UserLoginContext) },
            { UIViewType.PostLogin, typeof(PostLoginContext) },
            { UIViewType.CacheRefresh, typeof(CacheRefreshContext) },
            { UIViewType.Backup, typeof(BackupContext) },
            { UIViewType.Restore, typeof(RestoreContext) },
            { UIViewType.CheckInCompanyFile, typeof(CheckInCompanyFileContext) },
            { UIViewType.UploadOfflineFile, typeof(UploadOfflineFileContext) },
            { UIViewType.SyncDownOnlineCompanyFileProgressBar, typeof(SyncDownOnlineCompanyFileProgressBarContext) },
            { UIViewType.MigrateMyoFile, typeof(MigrateMyoFileContext) },
        };

        /// <summary>
        /// The context class for the view type, or null when none is mapped.
        /// </summary>
        public static Type GetContextType(UIViewType viewType)
        {
            return ContextTypes.TryGetValue(viewType, out var contextType) ? contextType : null;
        }
    }
}
