/*
 * Keeps per-session values in five separate dictionaries, one per value kind (bool, DateTime, int,
 * string, object), all keyed by the StoreKeys enum. Each typed getter returns null when its own
 * dictionary lacks the key, and the defaulting overload puts the caller's value in its place. The
 * same key can hold separate entries in several dictionaries, and ClearKey removes all of them. UI
 * objects cannot go into the object dictionary directly, so SetIUIObjectViaListOfProperties
 * snapshots their writable properties into a name-to-value dictionary, and GetUpdatedIUIObject
 * later copies that snapshot back onto a live instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Caching
{
    /// <summary>
    /// Excplicit store where all objects going in here, must be registered via StoreKeys enum
    /// </summary>
    public class CompanyFileStore : ICompanyFileStore
    {
        /// <summary>
        /// The dictionaries are separate, so after SetInt(k, 1) a call to GetString(k) still
        /// returns null; only ClearKey works across all five.
        /// </summary>
        private readonly Dictionary<StoreKeys, bool> _boolStore = new Dictionary<StoreKeys, bool>();
        private readonly Dictionary<StoreKeys, DateTime> _dateTimeStore = new Dictionary<StoreKeys, DateTime>();
        private readonly Dictionary<StoreKeys, int> _intStore = new Dictionary<StoreKeys, int>();
        private readonly Dictionary<StoreKeys, string> _stringStore = new Dictionary<StoreKeys, string>();
        private readonly Dictionary<StoreKeys, object> _objectStore = new Dictionary<StoreKeys, object>();

        #region ICompanyFileStore

        #region Getters

        public bool GetBoolean(StoreKeys key, bool defaultValue)
        {
            // A stored false comes back as false and is not replaced by the default, because only
            // a missing key yields null.
            return GetBoolean(key) ?? defaultValue;
        }

        public bool? GetBoolean(StoreKeys key)
        {
            return _boolStore.ContainsKey(key) ? _boolStore[key] : (bool?)null;
        }

        public DateTime GetDateTime(StoreKeys key, DateTime defaultValue)
        {
            return GetDateTime(key) ?? defaultValue;
        }

        public DateTime? GetDateTime(StoreKeys key)
        {
            return _dateTimeStore.ContainsKey(key) ? _dateTimeStore[key] : (DateTime?)null;
        }

        public int GetInt(StoreKeys key, int defaultValue)
        {
            return GetInt(key) ?? defaultValue;
        }

        public int? GetInt(StoreKeys key)
        {
            return _intStore.ContainsKey(key) ? _intStore[key] : (int?)null;
        }

        public string GetString(StoreKeys key, string defaultValue)
        {
            return GetString(key) ?? defaultValue;
        }

        public string GetString(StoreKeys key)
        {
            // A key stored with a null string and a missing key both come back null, so the
            // defaulting overload treats them the same.
            return _stringStore.ContainsKey(key) ? _stringStore[key] : null;
        }

        public Object GetObject(StoreKeys key, Object defaultValue)
        {
            return GetObject(key) ?? defaultValue;
        }

        public Object GetObject(StoreKeys key)
        {
            return _objectStore.ContainsKey(key) ? _objectStore[key] : null;
        }

        #endregion

        #region Setters

        public void SetBoolean(StoreKeys key, bool value)
        {
            if (!_boolStore.ContainsKey(key))
            {
                _boolStore.Add(key, value);
            }
            else
            {
                _boolStore[key] = value;
            }
        }

        /// <summary>
        /// The nullable overloads also remove entries: passing null deletes the key, so a later
        /// GetBoolean(key) returns null rather than an old value.
        /// </summary>
        public void SetBoolean(StoreKeys key, bool? value)
        {
            if (value != null)
            {
                _boolStore[key] = value.Value;
            }
            else
            {
                _boolStore.Remove(key);
            }
        }

        public void SetDateTime(StoreKeys key, DateTime value)
        {
            if (!_dateTimeStore.ContainsKey(key))
            {
                _dateTimeStore.Add(key, value);
            }
            else
            {
                _dateTimeStore[key] = value;
            }
        }

        public void SetDateTime(StoreKeys key, DateTime? value)
        {
            if (value != null)
            {
                _dateTimeStore[key] = value.Value;
            }
            else
            {
                _dateTimeStore.Remove(key);
            }
        }

        public void SetInt(StoreKeys key, int value)
        {
            if (!_intStore.ContainsKey(key))
            {
                _intStore.Add(key, value);
            }
            else
            {
                _intStore[key] = value;
            }
        }

        /// <summary>
        /// As with bool and DateTime, a null value removes the entry instead of storing anything.
        /// </summary>
        public void SetInt(StoreKeys key, int? value)
        {
            if (value != null)
            {
                _intStore[key] = value.Value;
            }
            else
            {
                _intStore.Remove(key);
            }
        }

        /// <summary>
        /// Unlike the nullable setters, a null string is stored as an entry rather than removed,
        /// and GetString(key, "x") still returns "x" for it.
        /// </summary>
        public void SetString(StoreKeys key, string value)
        {
            if (!_stringStore.ContainsKey(key))
            {
                _stringStore.Add(key, value);
            }
            else
            {
                _stringStore[key] = value;
            }
        }

        public void SetObject(StoreKeys key, Object value)
        {
            // Both checks run before the write, so a rejected value leaves any earlier entry under
            // the key unchanged.
            if (value is IUIObject)
            {
                throw new ArgumentException("You can't store IUIObjects objects in this session.");
            }
            if (value is IDisposable)
            {
                throw new ArgumentException("You can't store IDisposable objects in this session.");
            }
            if (!_objectStore.ContainsKey(key))
            {
                _objectStore.Add(key, value);
            }
            else
            {
                _objectStore[key] = value;
            }
        }

        #endregion

        #region ToObject Overloads
        public TObject Get<TObject>(StoreKeys key, TObject defaultValue)
        {
            var tObject = GetObject(key);
            // The is test fails both for null and for a stored value of another type, so both
            // cases give defaultValue; a boxed int stored through SetObject is returned by
            // Get<int>.
            return tObject is TObject ? (TObject)tObject : defaultValue;

        }

        public TObject Get<TObject>(StoreKeys key)
        {
            var tObject = GetObject(key);
            return tObject is TObject ? (TObject)tObject : default(TObject);
        }

        #endregion

        /// <summary>
        /// For a key that is in none of the dictionaries this does nothing, because each removal is
        /// guarded.
        /// </summary>
        public void ClearKey(StoreKeys key)
        {
            if (_boolStore.ContainsKey(key))
            {
                _boolStore.Remove(key);
            }
            if (_dateTimeStore.ContainsKey(key))
            {
                _dateTimeStore.Remove(key);
            }
            if (_intStore.ContainsKey(key))
            {
                _intStore.Remove(key);
            }
            if (_stringStore.ContainsKey(key))
            {
                _stringStore.Remove(key);
            }
            if (_objectStore.ContainsKey(key))
            {
                _objectStore.Remove(key);
            }
        }

        public void SetIUIObjectViaListOfProperties(IUIObject obj, StoreKeys key)
        {
            // Only writable properties are captured, since only those can be restored by
            // GetUpdatedIUIObject. The resulting dictionary passes the checks in SetObject because
            // it is neither an IUIObject nor IDisposable.
            var dict = obj.GetType().GetProperties().Where(propertyInfo => propertyInfo.CanWrite)
                   .ToDictionary(propertyInfo => propertyInfo.Name, propertyInfo => propertyInfo.GetValue(obj, null));

            SetObject(key, dict);
        }

        public T GetUpdatedIUIObject<T>(StoreKeys key, T obj) where T : IUIObject
        {
            // A missing key, or a value that is not a Dictionary<string, object>, skips the copy
            // and returns obj unchanged.
            var tempStore = GetObject(key) as Dictionary<string, object>;
            if (tempStore != null)
            {
                // Property change notification is turned off while the snapshot is applied and
                // turned back on afterwards.
                obj.SuppressUIPropertyChanged = true;
                foreach (KeyValuePair<string, object> pair in tempStore)
                {
                    // The lookup uses the object's runtime type, so a snapshot taken from one type
                    // can be applied to another; property names the target lacks or cannot write
                    // are skipped.
                    var propertyInfo = obj.GetType().GetProperty(pair.Key);
                    // Have to check if the property came as null
                    if (propertyInfo != null && propertyInfo.CanWrite)
                        propertyInfo.SetValue(obj, pair.Value, null);
                }
                obj.SuppressUIPropertyChanged = false;
            }
            return obj;
        }
        #endregion
    }
}
