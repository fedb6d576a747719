/*
 * Carries a Windows Forms dialog result together with an exception. Both are set once in the
 * constructor and cannot be changed from outside, since the setters are private. Nothing here
 * requires either value to be non-null.
 */
using System;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Model.Facades.Sync
{
    public class CheckInCompanyFileFormResults
    {
        #region Constructors

        public CheckInCompanyFileFormResults(DialogResult result, Exception exception)
        {
            Result = result;
            Exception = exception;
        }

        #endregion

        #region Properties

        public DialogResult Result { get; private set; }

        public Exception Exception { get; private set; }

        #endregion
    }
}
