using VALNEVIK.Huxley.UI.Decorators.Diagnostics;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Sync
{
    /// <summary>
    /// Bindable state for downloading an online company file; each setter skips the notification
    /// when the value is unchanged.
    /// </summary>
    public class UIDownloadOnlineCompanyFile : UIObject
    {
        #region Public Properties

        /// <summary>
        /// Status message to update user.
        /// </summary>
        private string _statusMessage;
        /// <summary>
        /// Status message to update user if any.
        /// </summary>
        public string StatusMessage
        {
            get { return _statusMessage; }
            set
            {
                // Skipping equal values avoids redundant UI refreshes while status updates repeat.
                if (value == _statusMessage)
                {
                    return;
                }

                _statusMessage = value;
                OnPropertyChanged("StatusMessage");
            }
        }

        /// <summary>
        /// Download progress indicator.
        /// </summary>
        private int _percentageDone;
        /// <summary>
        /// Percentage done of the downloading process.
        /// </summary>
        public int PercentageDone
        {
            get { return _percentageDone; }
            set
            {
                // No range check; values outside 0 to 100 are stored and reported as given.
                if (_percentageDone == value)
                {
                    return;
                }
                _percentageDone = value;
                OnPropertyChanged("PercentageDone");
            }
        }

        /// <summary>
        /// Whether a download is in progress.
        /// </summary>
        private bool _IsDownloading;
        /// <summary>
        /// Whether a download is in progress.
        /// </summary>
        public bool IsDownloading
        {
            get { return _IsDownloading; }
            set
            {
                // Notifies only on a real transition between downloading and idle.
                if (_IsDownloading == value)
                {
                    return;
                }
                _IsDownloading = value;
                OnPropertyChanged("IsDownloading");
            }
        }

        #endregion
    }
}
