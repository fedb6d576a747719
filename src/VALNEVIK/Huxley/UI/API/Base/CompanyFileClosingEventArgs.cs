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
        }
    }
}
