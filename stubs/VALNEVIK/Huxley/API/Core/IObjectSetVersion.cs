// Business-layer stand-in.
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// The version of one cached object set, sent to the service so it returns only what changed.
    /// </summary>
    public interface IObjectSetVersion
    {
        SetType SetType { get; }

        ulong RowVersion { get; }

        int Count { get; }

        int MaxRecordId { get; }
    }
}
