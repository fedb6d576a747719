/*
 * Treats two entities as equal when their Id values match and hashes them by Id, so neither
 * argument may be null.
 */
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Caching
{
    internal class EntityComparer : IEqualityComparer<IEntity>
    {
        public bool Equals(IEntity x, IEntity y)
        {
            return x.Id == y.Id;
        }

        public int GetHashCode(IEntity obj)
        {
            return obj.Id;
        }
    }
}
