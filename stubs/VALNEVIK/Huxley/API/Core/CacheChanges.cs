// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// The object sets a save changed, so caches can reset just those.
    /// </summary>
    public class CacheChanges
    {
        private readonly HashSet<SetType> _setTypes = new HashSet<SetType>();

        public void Add(SetType setType)
        {
            _setTypes.Add(setType);
        }

        public bool Contains(SetType setType)
        {
            return _setTypes.Contains(setType);
        }
    }
}
