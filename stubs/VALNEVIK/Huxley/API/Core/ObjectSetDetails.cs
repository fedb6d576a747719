// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// How a returned object set is to be applied to the cache.
    /// </summary>
    [Serializable]
    public class ObjectSetDetails
    {
        /// <summary>
        /// True when the set holds only the rows that changed, to be merged into the cached set.
        /// </summary>
        public bool IsDeltaUpdate { get; set; }
    }
}
