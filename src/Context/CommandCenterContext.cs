using System;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.ApplicationServices.Security;
using VALNEVIK.Huxley.Library.API.Model;
using VALNEVIK.Huxley.Library.API.RequestResponse;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ChangeTracking;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// UI Context for Command Center
    /// </summary>
    public class CommandCenterContext : Facades.Common.UIContext, ICommandCenterContext
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandCenterContext"/> class.
        /// </summary>
        /// <param name="companyFile">The current company file</param>
        public CommandCenterContext(UI.API.Base.IUICompanyFile companyFile)
            : base(companyFile)
        {
            // Detaches the cache refresh handler when the company file events are detached. It
            // pairs with the subscription in AttachCompanyFileEventHandlers.
            CompanyFileEventDetach +=
                    () => CompanyFile.OnCacheRefreshEvent -= CompanyFile_OnCacheRefreshEvent;
        }
        #endregion

        #region Public Method and Properties
        /// <summary>
        /// Event raised when preference is changed
        /// </summary>
        public event EventHandler PreferenceChanged;

        /// <summary>
        /// Method to get the services.
        /// </summary>
        /// <typeparam name="TService">the service type</typeparam>
        /// <returns>the respective service</returns>
        public TService InitializeService<TService>() where TService : class, IServiceBase
        {
            return CompanyFile.CreateService<TService>();
        }

        /// <summary>
        /// Gets a value indicating whether this context has been disposed.
        /// </summary>
        public bool IsDisposed
        {
            get { return Disposed; }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Constructs subscriptions for company level events.
        /// </summary>
        protected override void AttachCompanyFileEventHandlers()
        {
            // With no company file there is nothing to subscribe to, and the base handlers are
            // skipped too.
            if (CompanyFile == null) return;

            base.AttachCompanyFileEventHandlers();

            CompanyFile.OnCacheRefreshEvent += CompanyFile_OnCacheRefreshEvent;
        }

        /// <summary>
        /// Handles the change notification.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event argument</param>
        private void CompanyFile_OnCacheRefreshEvent(object sender, Huxley.API.Core.CacheRefreshEventArgs e)
        {
            // Cached objects are reset before the event is raised, so handlers read fresh data.
            ResetCachedObjects(e.ChangeSet);
            // PreferenceChanged is raised only when the change set includes the preference set.
            if (e.ChangeSet.Contains(Huxley.API.Enums.SetType.PreferenceSet))
                OnPreferenceChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Implements the .NET Dispose pattern code to dispose off managed code.
        /// </summary>
        protected override void Cleanup()
        {
            base.Cleanup();
        }

        /// <summary>
        /// Raises the preference changed event.
        /// </summary>
        /// <param name="e">Event argument</param>
        protected virtual void OnPreferenceChanged(EventArgs e)
        {
            // Copying the delegate first stops a handler that unsubscribes during the call from
            // causing a null reference.
            var handlers = PreferenceChanged;
            handlers?.Invoke(this, e);
        }
        #endregion
    }
}
