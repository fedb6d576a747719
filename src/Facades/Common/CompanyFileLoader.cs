/*
 * Warms the client caches for an opened company file in the background after login, then keeps
 * them fresh by polling on a timer whose interval backs off. Run chains the steps in order: an
 * optional delay, UI cache preload, business-rule preload, and finally starting the poll timer.
 * CacheStateCheck is the timer callback. It resets the interval to the shortest step when anything
 * was stale and otherwise moves one step longer. The _cacheResetIsLocal flag is shared between
 * these paths so that cache resets fired by the loader's own work do not restart polling. Dispose
 * stops the timer and cancels any preload still running.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Datacentral.BankFeeds;
using VALNEVIK.Huxley.Utilities;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    public class CompanyFileLoader : IDisposable
    {
        private readonly IUICompanyFile _companyFile;
        /// <summary>
        /// Set by Run and later awaited by CancelPostLoginParallelProcessing; it holds the last
        /// continuation in the chain, so it completes only when the whole chain has finished.
        /// </summary>
        private Task _prePopulatingTask;
        /// <summary>
        /// In the public constructor this is the company file's own source, so cancelling it here
        /// cancels that shared source too.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private Timer _refreshCacheTimer;
        /// <summary>
        /// These static settings are read once from app settings when the type is first used, so
        /// config changes after that have no effect in the running process.
        /// </summary>
        private static readonly bool _preLoadClientCache = PreLoadClientCache();
        private const int DefaultPostLoginDelay = 10;
        private static readonly int _postLoginInitialisationDelay = PostLoginInitialisationDelay();
        /// <summary>
        /// Index into _fibonacciPollCycleTimes; each entry is a poll interval in minutes, and the
        /// index stays between 0 and _maxPollCycleIndex.
        /// </summary>
        private int _currentPollCycleIndex;
        private readonly int _maxPollCycleIndex;
        private readonly int[] _fibonacciPollCycleTimes;
        private static readonly bool _disableAutoCacheRefresh = DisableAutoCacheRefresh();
        private readonly CacheRefreshContext _cacheRefreshContext;
        /// <summary>
        /// While true, ShouldSkipCacheReset ignores reset requests, so cache changes caused by the
        /// loader itself do not restart the poll cycle.
        /// </summary>
        private bool _cacheResetIsLocal;

        public CompanyFileLoader(IUICompanyFile companyFile)
        {
            if (companyFile == null) throw new ArgumentNullException("companyFile");
            _companyFile = companyFile;
            _cancellationTokenSource = companyFile.CancellationTokenSource;

            _fibonacciPollCycleTimes = new[] { 2, 3, 5, 8, 13, 21, 34, 55 };
            _maxPollCycleIndex = _fibonacciPollCycleTimes.Length - 1;
            // The timer is created stopped (both times infinite); polling only starts once
            // ResetClientCachePolling runs at the end of Run or when the company file invokes the
            // registered reset action.
            _refreshCacheTimer = new Timer(CacheStateCheck, null, Timeout.Infinite, Timeout.Infinite);
            _companyFile.SetCacheResetAction(ResetClientCachePolling);
        }

        /// <summary>
        /// This constructor creates no timer and uses its own unlinked token source, so the timer
        /// calls in ResetClientCachePolling and CacheStateCheck are skipped; the injected context
        /// is used by CacheStateCheck instead of a new one.
        /// </summary>
        internal CompanyFileLoader(IUICompanyFile companyFile,CacheRefreshContext context,int[] pollCycleTimes)
        {
            if (companyFile == null) throw new ArgumentNullException("companyFile");
            _companyFile = companyFile;
            _cacheRefreshContext = context;
            _fibonacciPollCycleTimes = pollCycleTimes;
            _maxPollCycleIndex = _fibonacciPollCycleTimes.Length - 1;
            _cancellationTokenSource = new CancellationTokenSource();
        }


        internal int CurrentPollCycleIndex { get { return _currentPollCycleIndex; } }

        /// <summary>
        /// The context is obtained on the calling thread. It is disposed by PrePopulateRulesCache
        /// once the chain reaches that step, or here if scheduling throws.
        /// </summary>
        public Task Run(Func<IUIContext> contextGetter)
        {
            var context = contextGetter();
            try
            {
                // Every continuation is NotOnCanceled, so once one step is cancelled each later
                // one is cancelled as well and the rest of the chain is skipped; the sleep only
                // happens when a proxy service is required, for _postLoginInitialisationDelay
                // seconds (10 by default).
                _prePopulatingTask = Task.Factory.StartNew(() =>
                {
                    if (context.ProxyServiceRequired)
                    {
                        Thread.Sleep(_postLoginInitialisationDelay * 1000);
                    }
                }, _cancellationTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default).ContinueWith(c => _cacheResetIsLocal = true, TaskContinuationOptions.NotOnCanceled)
                .ContinueWith( a => PrePopulateUICache(), TaskContinuationOptions.LongRunning | TaskContinuationOptions.NotOnCanceled)
                .ContinueWith(b => PrePopulateRulesCache(context), TaskContinuationOptions.LongRunning | TaskContinuationOptions.NotOnCanceled)
                .ContinueWith(c => _cacheResetIsLocal = false, TaskContinuationOptions.NotOnCanceled)
                .ContinueWith(c => ResetClientCachePolling(), TaskContinuationOptions.LongRunning | TaskContinuationOptions.NotOnCanceled); 
                return _prePopulatingTask;
            }
            catch
            {
                context.Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeRefreshCacheTimer();
                CancelPostLoginParallelProcessing();
            }
        }

        /// <summary>
        /// Runs on the preload chain after PrePopulateUICache and always disposes the context it
        /// was given, even when cancellation was already requested.
        /// </summary>
        private void PrePopulateRulesCache(IUIContext context)
        {

            if (_cancellationTokenSource.Token.IsCancellationRequested) return;

            try
            {
                UIModelValidationService.PreCacheBusinessRules(context, _cancellationTokenSource.Token);
            }
            finally
            {
                context.Dispose();
            }
        }

        /// <summary>
        /// Restarts polling at the shortest interval: index 0 gives 2 minutes, so the timer first
        /// fires after 120000 ms and then repeats at that period until CacheStateCheck changes it.
        /// </summary>
        private void ResetClientCachePolling()
        {
            if (ShouldSkipCacheReset()) return;
            _currentPollCycleIndex = 0;
            var nextPollCycle = _fibonacciPollCycleTimes[CurrentPollCycleIndex] * 60 * 1000;
            _refreshCacheTimer?.Change(nextPollCycle, nextPollCycle);
        }

        /// <summary>
        /// Timer callback: the injected context is used if present, otherwise a new one is built
        /// per check, and either is disposed by the using block when the check ends.
        /// </summary>
        internal void CacheStateCheck(object data)
        {
            using (var cacheRefreshContext = _cacheRefreshContext ?? new CacheRefreshContext(_companyFile))
            {
                try
                {
                    ICacheRefresh checkForUpdatedCacheStates;
                    try
                    {
                        // The flag is raised around the fetch so that any reset the fetch triggers
                        // through the company file's reset action is ignored rather than snapping
                        // polling back to index 0.
                        _cacheResetIsLocal = true;
                        checkForUpdatedCacheStates = cacheRefreshContext.GetContainerObject();
                    }
                    finally
                    {
                        _cacheResetIsLocal = false;
                    }
                    // Stale data resets to the shortest interval; otherwise the index grows by
                    // one, e.g. from 3 (8 minutes) to 4 (13 minutes). At index 7 (55 minutes) the
                    // next step would be 8, which the clamp below pulls back, so the interval
                    // stays at 55 minutes.
                    _currentPollCycleIndex = checkForUpdatedCacheStates.AnythingWasStale ? 0 : _currentPollCycleIndex = CurrentPollCycleIndex + 1;
                    if (CurrentPollCycleIndex > _maxPollCycleIndex)
                    {
                        _currentPollCycleIndex = _maxPollCycleIndex;
                    }
                    var nextPollCycle = _fibonacciPollCycleTimes[CurrentPollCycleIndex] * 60 * 1000;
                    if (_refreshCacheTimer != null)
                    {
                        _refreshCacheTimer.Change(nextPollCycle, nextPollCycle);
                    }
                }
                catch (Exception) {}
            }
        }

        /// <summary>
        /// Returns true and stops the timer when auto refresh is disabled in config or the loader
        /// is cancelled; when only the local flag is set it returns true but leaves the timer
        /// running.
        /// </summary>
        private bool ShouldSkipCacheReset()
        {
            if (_cacheResetIsLocal) return true;

            if (_disableAutoCacheRefresh || _cancellationTokenSource.Token.IsCancellationRequested)
            {
                if (_refreshCacheTimer != null)
                {
                    _refreshCacheTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                return true;
            }
            return false;
        }

        private void PrePopulateUICache()
        {
            if (!_preLoadClientCache || _cancellationTokenSource.Token.IsCancellationRequested)
            {
                return;
            }
            var cacheState = _companyFile.GetCacheState();

            // Ensure every known set is added to the cache state so that - 'Non-cachable' types 
            // will be cleared on a cache reset
            var setTypes = Enum.GetValues(typeof(VALNEVIK.Huxley.API.Enums.SetType));
            var objectSetVersions = new List<IObjectSetVersion>();
            objectSetVersions.AddRange(cacheState);
            // Set types missing from the current cache state get a placeholder version so that the
            // forced reload covers every member of the SetType enum.
            foreach (Enum setType in setTypes)
            {
                var setTypeValue = (VALNEVIK.Huxley.API.Enums.SetType)setType;
                if (!objectSetVersions.Any(x => x.SetType == setTypeValue))
                {
                    objectSetVersions.Add(new VALNEVIK.Huxley.ApplicationServices.Core.ObjectSetVersion(setTypeValue, 0, -1, 0));
                }
            }

            if (_cancellationTokenSource.Token.IsCancellationRequested)
            {
                return;
            }
            var po = new ParallelOptions
            {
                CancellationToken = _cancellationTokenSource.Token,
                MaxDegreeOfParallelism = Environment.ProcessorCount > 1 ? Environment.ProcessorCount - 1 : Environment.ProcessorCount
            };
            UpdateCaches(objectSetVersions, po);
        }

        protected void UpdateCaches(List<IObjectSetVersion> objectSetVersions, ParallelOptions po)
        {
            try
            {
                // When the cache file loads, sets are reloaded in groups of CacheGroupSize;
                // otherwise each set is reloaded on its own, one after another.
                if (_companyFile.LoadCacheFile())
                {
                    var groupedObjectSetVersions = GroupObjectVersions(objectSetVersions, CacheGroupSize);
                    UpdateGroupedCacheTypes(groupedObjectSetVersions, po);
                }
                else
                {
                    UpdateIndividualCacheTypes(objectSetVersions, po);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void UpdateGroupedCacheTypes(IEnumerable<List<IObjectSetVersion>> groupedObjectSetVersions, ParallelOptions po)
        {
            // Each group gets its own refresh context, and an exception in one group is swallowed
            // so the other groups still reload.
            Parallel.ForEach(groupedObjectSetVersions, po, objectSetVersionList =>
            {
                if (_cancellationTokenSource.Token.IsCancellationRequested) return;

                try
                {
                    using (var context = GetCacheRefreshContext(_companyFile))
                    {
                        context.ForceCacheReload(objectSetVersionList);
                    }
                }
                catch (Exception)
                {

                }
            });
        }

        /// <summary>
        /// Virtual so a subclass can supply the context used for each group reload.
        /// </summary>
        protected virtual  CacheRefreshContext GetCacheRefreshContext(IUICompanyFile companyFile)
        {
            return new CacheRefreshContext(companyFile);
        }

        /// <summary>
        /// The loop is sequential, so with a single-item list per call there is no parallelism
        /// across sets on this path.
        /// </summary>
        private void UpdateIndividualCacheTypes(List<IObjectSetVersion> objectSetVersions, ParallelOptions po)
        {
            foreach (var objectSetVersion in objectSetVersions)
            {
                //create a list with a single object - to reuse the grouped update method.
                var newList = new List<List<IObjectSetVersion>> { new List<IObjectSetVersion> { objectSetVersion } };
                UpdateGroupedCacheTypes(newList, po);
            }
        }


        /// <summary>
        /// Splits the list into consecutive chunks without changing the caller's list, e.g. 30
        /// items with groupCount 14 give groups of 14, 14 and 2; an empty list gives no groups.
        /// </summary>
        protected IEnumerable<List<IObjectSetVersion>> GroupObjectVersions(List<IObjectSetVersion> objectSetVersions, int groupCount)
        {
            var groupedObjectSetVersions = new List<List<IObjectSetVersion>>();
            while (objectSetVersions.Any())
            {
                var groupedModels = new List<IObjectSetVersion>();
                groupedModels.AddRange(objectSetVersions.Take(groupCount).ToList());
                groupedObjectSetVersions.Add(groupedModels);
                objectSetVersions = objectSetVersions.Skip(groupCount).ToList();
            }
            return groupedObjectSetVersions;
        }

        private void CancelPostLoginParallelProcessing()
        {
            if (_prePopulatingTask != null)
            {
                //only cancel and wait while the task is still running
                if (!_prePopulatingTask.IsCanceled && !_prePopulatingTask.IsCompleted && !_prePopulatingTask.IsFaulted)
                {
                    _cancellationTokenSource.Cancel();
                    try
                    {
                        _prePopulatingTask.Wait();
                    }
                    catch (AggregateException ex)
                    {
                        // Handle rethrows if any inner exception is not an
                        // OperationCanceledException, so only cancellation is treated as expected
                        // here.
                        ex.Handle(e => e is OperationCanceledException);
                    }
                }
            }
        }

        /// <summary>
        /// Disposed before the preload is cancelled so no further CacheStateCheck calls are
        /// scheduled; nulling the field also makes the later timer calls no-ops.
        /// </summary>
        private void DisposeRefreshCacheTimer()
        {
            if (_refreshCacheTimer == null) return;
            _refreshCacheTimer.Dispose();
            _refreshCacheTimer = null;
        }

        private static bool PreLoadClientCache()
        {
            bool preLoadAppSetting; 
            // A missing or unparsable setting means true; only a parsed value can turn preloading
            // off.
            return !bool.TryParse(ConfigurationManager.AppSettings["PreLoadClientCache"], out preLoadAppSetting) || preLoadAppSetting;
        }
        
        private static int PostLoginInitialisationDelay()
        {
            int delayAppSetting;
            // A missing or non-integer setting falls back to DefaultPostLoginDelay, in seconds.
            return !int.TryParse(ConfigurationManager.AppSettings["PostLoginInitialisationDelaySeconds"], out delayAppSetting) ? DefaultPostLoginDelay : delayAppSetting;
        }

        private static bool DisableAutoCacheRefresh()
        {
            bool disableAutoRefreshAppSetting;
            // Auto refresh is disabled only when the setting parses as true; a missing or invalid
            // value leaves it enabled.
            return bool.TryParse(ConfigurationManager.AppSettings["DisableAutoCacheRefresh"], out disableAutoRefreshAppSetting) && disableAutoRefreshAppSetting;
        }
        
        /// <summary>
        /// Number of object set versions reloaded together in one grouped reload call.
        /// </summary>
        private const int CacheGroupSize = 14;
    }
}
