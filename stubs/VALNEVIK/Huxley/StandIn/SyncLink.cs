// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// This machine's link between an online file and its local copy.
    /// </summary>
    public class SyncLink
    {
        public Guid CompanyFileId { get; set; }

        public string LocalFilePath { get; set; }

        public long CheckOutRevision { get; set; }

        public DateTime? LastSynced { get; set; }
    }
}
