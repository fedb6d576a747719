// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts
{
    /// <summary>
    /// A backup the online service keeps of a company file.
    /// </summary>
    public class OnlineBackupEntry
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public DateTime BackupDateTime { get; set; }

        public long? BlobSize { get; set; }
    }
}
