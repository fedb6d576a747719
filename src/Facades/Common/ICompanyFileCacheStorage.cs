/*
 * An internal store that persists, restores and clears a company file object cache.
 */
using VALNEVIK.Huxley.UI.Model.Caching;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    internal interface ICompanyFileCacheStorage
    {
        void Persist(ObjectCache cache);
        ObjectCache Restore();
        void ClearCache();
    }
}
