using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Keeps, per property mapping, whether the mapped value has changed since it was last
    /// validated. A mapping never seen counts as dirty. Safe to use from several threads.
    /// </summary>
    public class DirtyPropertiesTracker
    {
        private readonly Dictionary<UIPropertyMappingSummary, bool> _dirtyByMapping = new Dictionary<UIPropertyMappingSummary, bool>();
        private readonly object _lock = new object();

        public void SetDirtyProperty(UIPropertyMappingSummary mapping)
        {
            if (mapping == null)
                return;

            lock (_lock)
            {
                _dirtyByMapping[mapping] = true;
            }
        }

        public void ResetDirtyProperty(UIPropertyMappingSummary mapping)
        {
            if (mapping == null)
                return;

            lock (_lock)
            {
                _dirtyByMapping[mapping] = false;
            }
        }

        /// <summary>
        /// Marks every known mapping as validated.
        /// </summary>
        public void ResetDirtyProperties()
        {
            lock (_lock)
            {
                foreach (var mapping in _dirtyByMapping.Keys.ToList())
                {
                    _dirtyByMapping[mapping] = false;
                }
            }
        }

        public bool IsPropertyAbsentOrDirty(UIPropertyMappingSummary mapping)
        {
            if (mapping == null)
                return true;

            lock (_lock)
            {
                bool isDirty;
                return !_dirtyByMapping.TryGetValue(mapping, out isDirty) || isDirty;
            }
        }

        /// <summary>
        /// True when a mapping whose property is not one of <paramref name="excludedProperties"/> is dirty.
        /// </summary>
        public bool ContainsAnyPropertApartFrom(IEnumerable<string> excludedProperties)
        {
            var excluded = new HashSet<string>(excludedProperties ?? Enumerable.Empty<string>());

            lock (_lock)
            {
                return _dirtyByMapping.Any(x => x.Value && !excluded.Contains(x.Key.PropertyName));
            }
        }
    }
}
