// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.ApplicationServices.Core
{
    /// <summary>
    /// The version of one cached object set: its highest row version, its row count and its
    /// highest record id. A count of -1 asks the service for the whole set.
    /// </summary>
    [Serializable]
    public class ObjectSetVersion : IObjectSetVersion
    {
        public ObjectSetVersion(SetType setType, ulong rowVersion, int count)
            : this(setType, rowVersion, count, 0)
        {
        }

        public ObjectSetVersion(SetType setType, ulong rowVersion, int count, int maxRecordId)
        {
            SetType = setType;
            RowVersion = rowVersion;
            Count = count;
            MaxRecordId = maxRecordId;
        }

        public SetType SetType { get; }

        public ulong RowVersion { get; }

        public int Count { get; }

        public int MaxRecordId { get; }
    }
}
