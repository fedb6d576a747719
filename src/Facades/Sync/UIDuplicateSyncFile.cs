/*
 * Holds a proposed file name that the user can edit. AllowContinue is true only when that name has
 * at least one non-whitespace character, so null, "" or "   " give false. It carries DependsOn for
 * ProposedFileName, the only value it reads, and ProposedFileName's setter notifies only on a real
 * change.
 */
using System;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.ARLive.Core.Framework.Logging;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Decorators.Diagnostics;

namespace VALNEVIK.Huxley.UI.Model.Facades.Sync
{
    public class UIDuplicateSyncFile : UIObject
    {
        #region Fields

        private string _proposedFileName;

        #endregion

        #region Properties

        public string ProposedFileName
        {
            get { return _proposedFileName; }

            set
            {
                if (_proposedFileName == value)
                {
                    return;
                }

                _proposedFileName = value;
                OnPropertyChanged("ProposedFileName");
            }
        }
        
        [DependsOn("ProposedFileName")]
        public bool AllowContinue
        {
            get { return !String.IsNullOrWhiteSpace(ProposedFileName); }
        }

        #endregion
    }
}
