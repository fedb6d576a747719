using VALNEVIK.Huxley.UI.Decorators.Diagnostics;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Sync
{
    /// <summary>
    /// Bindable state for uploading a local company file; setters notify only on real changes.
    /// </summary>
    public class UIUploadLocalCompanyFile : UIObject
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
                // Equal messages are ignored, so repeating the same status raises no event.
                if (value == _statusMessage)
                {
                    return;
                }

                _statusMessage = value;
                OnPropertyChanged("StatusMessage");
            }
        }

        /// <summary>
        /// Upload progress indicator.
        /// </summary>
        private int _percentageDone;
        /// <summary>
        /// Percentage done of the uploading process.
        /// </summary>
        public int PercentageDone
        {
            get { return _percentageDone; }
            set
            {
                // Stored as given with no clamping to 0 to 100.
                if (_percentageDone == value)
                {
                    return;
                }
                _percentageDone = value;
                OnPropertyChanged("PercentageDone");
            }
        }

        /// <summary>
        /// Whether the upload has completed.
        /// </summary>
        private bool _uploadCompleted;
        /// <summary>
        /// Whether the upload has completed.
        /// </summary>
        public bool UploadCompleted
        {
            get { return _uploadCompleted; }
            set
            {
                // Notifies only when completion actually flips.
                if (_uploadCompleted == value)
                {
                    return;
                }
                _uploadCompleted = value;
                OnPropertyChanged("UploadCompleted");
            }
        }

        #endregion
    }
}
