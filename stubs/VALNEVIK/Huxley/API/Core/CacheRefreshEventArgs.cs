// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.API.Core
{
    /// <summary>
    /// Tells cache listeners which object sets changed.
    /// </summary>
    public class CacheRefreshEventArgs : System.EventArgs
    {
        private CacheRefreshEventArgs(IEnumerable<SetType> changeSet)
        {
            ChangeSet = new CacheChanges();
            foreach (var setType in changeSet)
            {
                ChangeSet.Add(setType);
            }
        }

        public CacheChanges ChangeSet { get; }

        /// <summary>One set was added, replaced or cleared.</summary>
        public static CacheRefreshEventArgs ForUpdate(SetType setType)
        {
            return new CacheRefreshEventArgs(new[] { setType });
        }

        /// <summary>The whole cache was reloaded: every set may have changed.</summary>
        public static CacheRefreshEventArgs ForRefresh()
        {
            return new CacheRefreshEventArgs(Enum.GetValues(typeof(SetType)).Cast<SetType>());
        }
    }
}
