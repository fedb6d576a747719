using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Raised before a company file closes; a handler may cancel the close.
    /// </summary>
    public class CompanyFileClosingEventArgs : CancelEventArgs
    {
        public CompanyFileClosingEventArgs(bool doBackupCheck)
        {
            DoBackupCheck = doBackupCheck;
        }

        /// <summary>
        /// True when the user should be asked about a backup before the file closes.
        /// </summary>
        public bool DoBackupCheck { get; }
    }
}
