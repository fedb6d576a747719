// Business-layer stand-in.
using System.Collections;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// The object sets a save changed, so caches can reset just those.
    /// </summary>
    public class CacheChanges : IEnumerable<SetType>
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

        public IEnumerator<SetType> GetEnumerator()
        {
            return _setTypes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
