// Business-layer stand-in.
using System;

namespace Huxley.Sync.Client
{
    /// <summary>
    /// How a local copy of an online file stands: where it is, the revision it was checked out
    /// at, the online file's revision now and when it was last synced.
    /// </summary>
    public class SyncDetails
    {
        public Guid CompanyFileId { get; set; }

        public string LocalFilePath { get; set; }

        public long CheckOutRevision { get; set; }

        public long OnlineRevision { get; set; }

        public DateTime? LastSynced { get; set; }

        /// <summary>
        /// True when the online file has changed since the local copy was checked out.
        /// </summary>
        public bool IsBehind => OnlineRevision > CheckOutRevision;
    }
}
