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
            { UIViewType.OAuthSignIn, typeof(OAuthLoginContext) },
            { UIViewType.Preferences, typeof(PreferencesContext) },
            { UIViewType.User, typeof(UserContext) },
            { UIViewType.UACUserSelection, typeof(UACUserSelectionContext) },
            { UIViewType.ValnevikIdentityLogin, typeof(Context.ARLive.ValnevikIdentityLoginContext) },
            { UIViewType.PdfViewer, typeof(PdfViewerContext) },
            { UIViewType.CompanySendEmailProfile, typeof(CompanySendEmailProfileContext) },
            { UIViewType.CreateCopy, typeof(CreateCopyContext) },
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
