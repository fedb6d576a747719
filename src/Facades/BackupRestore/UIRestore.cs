/*
 * Holds restore state: backup and restore info, the server display name, original company file
 * name, a premier-backup flag and a data-file GUID.
 */
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.BackupRestore
{
    public class UIRestore : UIObject
    {
        public BackupInfo BackupInfo { get; set; }
        public RestoreInfo RestoreInfo { get; set; }

        private string _serverDisplayName = string.Empty;
        public string ServerDisplayName { get { return _serverDisplayName; } set { _serverDisplayName = value; } }

        private string _originalCompanyFileName = string.Empty;
        public string OriginalCompanyFileName { get { return _originalCompanyFileName; } set { _originalCompanyFileName = value; } }

        public bool IsPremierBackupFile { get; set; }

        public string DataFileGuid { get; set; }

        public UIRestore()
        {
            ResetToDefault();
        }

        /// <summary>
        /// Sets the four simple values to empty strings and false, leaving BackupInfo and
        /// RestoreInfo untouched; the constructor calls it, so a new instance starts with empty
        /// strings, not null.
        /// </summary>
        public void ResetToDefault()
        {
            IsPremierBackupFile = false;
            OriginalCompanyFileName = string.Empty;
            ServerDisplayName = string.Empty;
            DataFileGuid = string.Empty;
        }
    }
}
