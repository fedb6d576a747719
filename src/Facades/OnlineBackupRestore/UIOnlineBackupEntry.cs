/*
 * Read-only UI row for one online backup, reading from the wrapped OnlineBackupEntry with a
 * separately supplied display name.
 */
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System;
using System.Runtime.Serialization;

namespace VALNEVIK.Huxley.UI.Model.Facades.OnlineBackupRestore
{
    [DataContract]
    public class UIOnlineBackupEntry : UIObject
    {
        private readonly OnlineBackupEntry _onlineEntry;
        private readonly string _backupName;

        public UIOnlineBackupEntry(OnlineBackupEntry onlineEntry, string backupName)
        {
            _onlineEntry = onlineEntry;
            _backupName = backupName;
        }

        public int Id
        {
            get { return _onlineEntry.Id; }
        }

        /// <summary>
        /// The stored timestamp is converted to local time before splitting, so date, time and
        /// short-time text all reflect the user's clock; the short-time text also follows the
        /// current culture.
        /// </summary>
        public DateTime BackupDate
        {
            get { return _onlineEntry.BackupDateTime.ToLocalTime().Date; }
        }

        public TimeSpan BackupTime
        {
            get { return _onlineEntry.BackupDateTime.ToLocalTime().TimeOfDay; }
        }

        public string BackupTimeAmPm
        {
            get { return _onlineEntry.BackupDateTime.ToLocalTime().ToShortTimeString(); }
        }

        public string BackupName
        {
            get { return _backupName; }
        }

        /// <summary>
        /// The name held on the entry itself, as opposed to the supplied BackupName.
        /// </summary>
        public string OriginalBackupName
        {
            get { return _onlineEntry.Name; }
        }

        public long BlobSize
        {
            // A missing size reads as 0.
            get { return _onlineEntry.BlobSize.GetValueOrDefault(); }
        }
    }
}
