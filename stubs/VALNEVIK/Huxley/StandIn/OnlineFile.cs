// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// A company file the online stand-in keeps: the backup archive it was last restored from,
    /// its revision and whether a local copy has it checked out.
    /// </summary>
    public class OnlineFile
    {
        public Guid Id { get; set; }

        public string ArchivePath { get; set; }

        public long Revision { get; set; }

        public bool IsCheckedOut { get; set; }

        public long CheckOutRevision { get; set; }
    }
}
