/*
 * Caches the results of external service calls in a MemoryCache, with one entry per
 * ExternalServicesDataType keyed by the enum name. Get returns the cached value when there is one.
 * Otherwise it starts a background refresh, which runs the mapping's Action under a per-type
 * semaphore, and until that finishes it falls back to the mapping's DefaultValue. When an entry
 * expires, a removal callback copies its last value into DefaultValue, so callers keep seeing the
 * previous result while a new one is fetched.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Caching;
using System.Threading;
using System.Threading.Tasks;

namespace VALNEVIK.Huxley.UI.Model.Caching
{
    public class ExternalServicesDataCache : IExternalServicesDataCache
    {
        private MemoryCache _cache;
        private Dictionary<ExternalServicesDataType, ExternalServicesCacheModel<object>> _funcMapping;
        private ConcurrentDictionary<ExternalServicesDataType, SemaphoreSlim> _locks;

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public ExternalServicesDataCache(Dictionary<
            ExternalServicesDataType, ExternalServicesCacheModel<object>> funcMapping)
        {
            _cache = new MemoryCache("ExternalServicesDataCache");
            _funcMapping = funcMapping;
            _locks = new ConcurrentDictionary<ExternalServicesDataType, SemaphoreSlim>();
            // A semaphore is created only for types present in the mapping, and ForceRefresh looks
            // one up by type.
            foreach (var type in  (ExternalServicesDataType[])Enum.GetValues(typeof(ExternalServicesDataType)))
            {
                if (_funcMapping.ContainsKey(type))
                    _locks.GetOrAdd(type, new SemaphoreSlim(1, 1));
            }
        }

        /// <summary>
        /// RefreshDuration is a non-nullable double, so calls from ForceRefresh always pass a value
        /// and always set an absolute expiry; for example, 30 gives an entry that expires 30
        /// minutes after it is written.
        /// </summary>
        private void Set<T>(ExternalServicesDataType type, T value, double? duration)
        {
            var policy = new CacheItemPolicy();
            if (duration != null)
            {
                policy.AbsoluteExpiration = DateTimeOffset.Now.AddMinutes(duration.Value);
                policy.RemovedCallback = (args) =>
                {
                    _funcMapping[type].DefaultValue = args.CacheItem.Value;
                };
            }
            _cache.Set(type.ToString(), value, policy);
        }

        public T Get<T>(ExternalServicesDataType type)
        {
            if (_funcMapping == null || !_funcMapping.ContainsKey(type))
            {
                Logger.Error($"No mapping found for {type}");
                return default(T);
            }
            var key = type.ToString();
            if (!_cache.Contains(key))
            {
                // The task is not awaited, so on a cold key the refresh may not have finished by
                // the next check, and the caller then gets the default value.
                ForceRefreshAsync(type);
            }
            // Because of the way cache works, value might change when "if" is executed
            // However, then object is still null, we can return default. Hence temp variable.
            var returnValue = _cache.Contains(key) ? _cache.Get(key) : GetDefaultValue<T>(type);

            // A cached value of another type yields default(T) instead of an invalid cast
            // exception.
            return returnValue is T ? (T) returnValue : default(T);
        }

        private void ForceRefresh(ExternalServicesDataType type)
        {
            var semaphore = _locks[type];
            semaphore.Wait();
            try
            {
                // The cache is checked again after the semaphore is acquired, so callers that
                // queued behind a refresh do not call Action a second time.
                if (_cache.Contains(type.ToString()))
                    return;
                var model = _funcMapping[type];
                var result = model.Action.Invoke();
                if (result == null)
                {
                    // A null result leaves the cache empty, so the next Get starts another refresh
                    // and serves DefaultValue in the meantime.
                    Logger.Error($"Error refreshing {type}. Result is null.");
                }
                else
                {
                    // If the refresh is fine, we reset the default as well
                    Set(type, result, model.RefreshDuration);
                }
            }
            catch (Exception ex)
            {
                // Intentionally swallowing error to avoid messing with the flow
                Logger.Error($"Error refreshing {type}", ex);
            }
            finally
            {
                semaphore.Release();
            }
        }

        public async Task ForceRefreshAsync(ExternalServicesDataType type)
        {
            await Task.Run(() => ForceRefresh(type));
        }

        private T GetDefaultValue<T>(ExternalServicesDataType type)
        {
            if (!_funcMapping.ContainsKey(type))
                return default(T);
            // Like Get, a null default or one that is not a T yields default(T).
            var defaultValue = _funcMapping[type].DefaultValue;
            return defaultValue is T ? (T)defaultValue : default(T);
        }

        public bool IsServiceModelExist(ExternalServicesDataType type)
        {
            return _funcMapping.ContainsKey(type);
        }
    }

    public class ExternalServicesCacheModel<TResult>
    {
        public Func<TResult> Action { get; set; }  //Func to call when refreshing cache
        public TResult DefaultValue { get; set; }
        public double RefreshDuration { get; set; }
    }
}
