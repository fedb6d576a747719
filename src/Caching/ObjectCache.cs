/*
 * Keeps one cached value per SetType, either a single row-versioned object or an array of rows or
 * entities, together with an ObjectSetVersion that summarises it by largest change counter, row
 * count and, for entity sets, largest record Id. Each Add overload computes that version from the
 * data it stores, and the getters cast the stored object back to the type the caller asks for. All
 * dictionary access runs under one lock. The class is serializable so it can be persisted, and
 * IsValid lets a restored copy be rejected when its compatibility level differs from the current
 * required level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Core;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.General;

namespace VALNEVIK.Huxley.UI.Model.Caching
{
    [Serializable]
    internal class ObjectCache
    {
        /// <summary>
        /// Not serialized, so a deserialized instance has no lock object until OnDeserialized
        /// creates one.
        /// </summary>
        [NonSerialized]
        private object _mutex = new object();

        /// <summary>
        /// Holds the version summary for each key in _cache; every Add and Remove updates both
        /// dictionaries together.
        /// </summary>
        private readonly Dictionary<SetType, ObjectSetVersion> _cacheVersion = new Dictionary<SetType, ObjectSetVersion>();
        private readonly Dictionary<SetType, object> _cache = new Dictionary<SetType, object>();

        /// <summary>
        /// Each new instance copies this value into _compatibilityLevel, and a persisted cache
        /// written under a different level fails IsValid.
        /// </summary>
        internal static int RequiredCompatibilityLevel = 4;
        
        private readonly int _compatibilityLevel = RequiredCompatibilityLevel;

        [OnDeserialized]
        internal void OnDeserialized(StreamingContext context)
        {
            // Without this, every lock statement on a restored cache would throw, because _mutex
            // would be null.
            _mutex = new object();
        }

        public bool IsValid()
        {
            return _compatibilityLevel == RequiredCompatibilityLevel;
        }

        public void ClearAll()
        {
            lock (_mutex)
            {
                _cache.Clear();
                _cacheVersion.Clear();
            }
        }

        public void Remove(SetType type)
        {
            lock (_mutex)
            {
                _cache.Remove(type);
                _cacheVersion.Remove(type);
            }
        }

        public T GetVersion<T>(SetType type) where T : class, IRowVersion
        {
            lock (_mutex)
            {
                // The cast is unchecked: asking for a type the stored object does not implement
                // throws InvalidCastException.
                if (_cache.ContainsKey(type))
                    return (T) _cache[type];
                return null;
            }
        }

        public IEnumerable<T> GetVersions<T>(SetType type) where T : class, IRowVersion
        {
            lock (_mutex)
            {
                if (_cache.ContainsKey(type))
                    return (IEnumerable<T>) _cache[type];
                return null;
            }
        }

        public T GetEntities<T>(SetType type) where T : class, IEnumerable<IEntity>
        {
            lock (_mutex)
            {
                if (_cache.ContainsKey(type))
                    return (T) _cache[type];
                return null;
            }
        }

        public void Add(SetType type, IRowVersion instance)
        {
            lock (_mutex)
            {
                // A null instance is ignored, so any earlier value for this key stays cached.
                if (instance == null)
                    return;

                // A single object counts as one row, and its own change counter is the set's row
                // version.
                var version = new ObjectSetVersion(type, instance.ChangeCtr.ToUlong(), 1);

                _cache[type] = instance;
                _cacheVersion[type] = version;
            }
        }

        public void Add<T>(SetType type, IEnumerable<T> source) where T : class, IRowVersion
        {
            lock (_mutex)
            {
                if (source == null)
                    return;

                // Materialising to an array enumerates the source once, inside the lock, and the
                // array is what gets stored.
                var rows = source.ToArray();
                var maxRowVersion = GetMaximumRowVersion(rows);
                var version = new ObjectSetVersion(type, maxRowVersion, rows.Length);

                _cache[type] = rows;
                _cacheVersion[type] = version;
            }
        }

        public void Add(SetType type, IEnumerable<IEntity> source, ObjectSetDetails setDetails)
        {
            lock (_mutex)
            {
                if (source == null)
                    return;

                // For a delta update the incoming entities are merged with whatever is already
                // cached for this key; otherwise the source replaces the cached set outright.
                if (setDetails != null && setDetails.IsDeltaUpdate)
                {
                    // If nothing is cached, or the cached value is not an entity sequence, the
                    // as-cast gives null and ApplyDeltaUpdate returns the source unchanged.
                    var cacheContent = _cache.GetValueElseDefault(type) as IEnumerable<IEntity>;
                    source = ApplyDeltaUpdate(source, cacheContent);
                }
                
                // ToArray also runs the deferred Union from ApplyDeltaUpdate, so the merge happens
                // while the lock is held.
                var entities = source.ToArray();
                var rowVersion = 0uL;
                // Either way the row version is the largest change counter among entities that
                // implement IRowVersion, or 0 if none do.
                if (entities.Any(i => i is IRowVersion))
                    rowVersion = GetMaximumRowVersion(entities.OfType<IRowVersion>());
                else
                    rowVersion = GetMaximumRowVersion(entities.OfType<IRowVersion>());

                var maxRecordId = GetMaxRecordId(entities);
                    
                var version = new ObjectSetVersion(type, rowVersion, entities.Length, maxRecordId);

                _cache[type] = entities;
                _cacheVersion[type] = version;
            }
        }

        private static IEnumerable<IEntity> ApplyDeltaUpdate(IEnumerable<IEntity> source, IEnumerable<IEntity> target)
        {
            if (source == null || target == null)
                return source;
            
            // Union yields source items first and drops later target items the comparer treats as
            // equal, so a delta entity takes the place of its cached counterpart while untouched
            // cached entities are kept.
            return source.Union(target, new EntityComparer());
        }

        /// <summary>
        /// Returns a copy of the versions taken under the lock.
        /// </summary>
        public IEnumerable<IObjectSetVersion> GetState()
        {
            lock (_mutex)
            {
                // The copy lets callers enumerate outside the lock without Add or Remove changing
                // the dictionary underneath them.
                return _cacheVersion.Values.ToList();
            }
        }

        private static ulong GetMaximumRowVersion(IEnumerable<IRowVersion> rows)
        {
            // Max throws on an empty sequence, so an empty set reports row version 0.
            if (!rows.Any())
                return 0;
            
            return rows.Select(a => a.ChangeCtr.ToUlong()).Max();
        }

        private static int GetMaxRecordId(IEnumerable<IEntity> entities)
        {
            // Same guard as above: an empty entity set reports a maximum record Id of 0 rather
            // than letting Max throw.
            if (!entities.IsEmpty())
                return entities.Select(a => a.Id).Max();
            else
                return 0;
        }
    }
    
}
