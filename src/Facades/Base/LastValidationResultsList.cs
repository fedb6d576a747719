using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Entities.Pricing;
using VALNEVIK.Huxley.UI.Framework.Exception;

namespace VALNEVIK.Huxley.UI.Model.Facades.Base
{
	/// <summary>
	/// This is a cache list of LastValidationResults
	/// </summary>
    public class LastValidationResultsList
    {
        /// <summary>
        /// Entries are matched by reference on BusinessObject and by name on PropertyName, so at
        /// most one entry exists per pair when added through Add.
        /// </summary>
        private readonly List<LastValidationResultsCacheItem> _list = new List<LastValidationResultsCacheItem>();
        private readonly object _padlock = new object();

        /// <summary>
        /// Add cache item to cache collection.
        /// </summary>
        /// <param name="businessObject">The business object which the validation belongs to</param>
        /// <param name="propertyName">The name of the property which the validation belongs to</param>
        /// <param name="lastValue">The last value of the property</param>
        /// <param name="results">The result of the validation</param>
        /// <param name="updateIfExists">Update cache item if item already exists in the cache collection</param>
        public void Add(object businessObject, string propertyName, object lastValue,
            IEnumerable<IValidationResult> results, bool updateIfExists = true)
        {
            // Every access to the list takes this lock, since a List is not safe for concurrent
            // reads and writes.
            lock (_padlock)
            {
                var cacheResult = _list.FirstOrDefault(
                        l => l.BusinessObject == businessObject && l.PropertyName == propertyName);

                // With updateIfExists false, a second Add for the same object and property throws
                // instead of overwriting.
                if (!updateIfExists && cacheResult != null)
                {
                    throw new HuxleyUIException(UIExceptionCode.CacheAlreadyExist);
                }

                if (cacheResult == null)
                {
                    var lastResult = new LastValidationResultsCacheItem
                    {
                        LastObjectValue = lastValue,
                        BusinessObject = businessObject,
                        PropertyName = propertyName,
                        ValidationResults = results
                    };

                    _list.Add(lastResult);
                }
                else
                {
                    // The business object matched by reference, so reassigning it changes nothing;
                    // only the value and results are refreshed.
                    cacheResult.BusinessObject = businessObject;
                    cacheResult.LastObjectValue = lastValue;
                    cacheResult.ValidationResults = results;
                }
            }

        }

        /// <summary>
        /// Clean cache list
        /// </summary>
        public void Clear()
        {
            lock (_padlock)
            {
                this._list.Clear();
            }
        }

        /// <summary>
        /// Search matched cached collection
        /// </summary>
        /// <param name="businessObject">The business object which the validation belongs to</param>
        /// <param name="propertyName">The name of the property which the validation belongs to</param>
        /// <param name="lastValue">The last value of the property</param>
        /// <returns>Validation results that contains in the cache item</returns>
        public IEnumerable<IValidationResult> SelectItemResults(object businessObject, string propertyName,
            object lastValue)
        {
            lock (_padlock)
            {
                var itemList = _list.Where(l => l.BusinessObject == businessObject && l.PropertyName == propertyName);
                // Two passes so a null last value matches a null cached value, which Equals cannot
                // be called on. Value types compare by Equals, so a boxed 5 matches another boxed
                // 5.
                var resultNullOrValueEqual = itemList.FirstOrDefault(s => s.LastObjectValue == null && lastValue == null)
                            ?? itemList.FirstOrDefault(s => s.LastObjectValue != null && (s.LastObjectValue).Equals(lastValue));
                // Null means nothing is cached for this value, not that validation passed; an
                // empty result set is returned as it was stored.
                return resultNullOrValueEqual == null ? null : resultNullOrValueEqual.ValidationResults;
            }
        }

        /// <summary>
        /// Checks with the business object is up to date with the last item validation
        /// </summary>
        /// <param name="businessObject">The business object which the validation belongs to</param>
        /// <param name="propertyName">The name of the property which the validation belongs to</param>
        /// <param name="lastValue">The last value used to compare</param>
        /// <returns>bool</returns>
        public bool ItemUptoDate(object businessObject, string propertyName,
            object lastValue)
        {
            lock (_padlock)
            {
                var itemList = _list.Where(l => l.BusinessObject == businessObject && l.PropertyName == propertyName);
                // Same matching as SelectItemResults; true only when the cached value equals
                // lastValue, so a changed value means the results are stale.
                var resultNullOrValueEqual = itemList.FirstOrDefault(s => s.LastObjectValue == null && lastValue == null)
                            ?? itemList.FirstOrDefault(s => s.LastObjectValue != null && (s.LastObjectValue).Equals(lastValue));
                return resultNullOrValueEqual != null;
            }

        }

    }
}
