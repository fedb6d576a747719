/*
 * Wraps a business object in a UI model: it follows the object's change events, tracks which
 * mapped properties are dirty, and produces validation results for UI property names. A call to
 * ValidationResults runs ValidateUIModel, then ProcessValidationForPropertyMapping, then
 * ProduceUIValidationResults, then GetValidationResults. Along the way UI names are turned into
 * business-property mappings, only dirty mappings are revalidated, and the stored result list is
 * updated. Validation goes through ValidationService, either at once or on a BackgroundWorker. A
 * static cache holds the last results for each object, property and value, and every instance with
 * the same TBusObj shares it. When a background run completes, it fills that cache and raises UI
 * property changes, so the binding's next query is answered from the cache. Equality between
 * wrappers is decided by identity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Decorators;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Base
{
    /// <summary>
    /// Generic base for UI models over one business object. Derived models declare, through
    /// UIModelProperty, how their UI properties map to business properties, and this class turns
    /// those mappings into dirty flags and validation results.
    /// </summary>
    public abstract class UIObject<TBusObj> : UIObject, IUIObject<TBusObj>
        where TBusObj : class
    {
        /// <summary>
        /// Created on first use through ValidationDirtyProperties; do not read this field directly,
        /// because it may still be null.
        /// </summary>
        private DirtyPropertiesTracker _validationDirtyProperties;
        /// <summary>
        /// Assigned here only by InjectBusinessObject, which also moves the event subscriptions.
        /// Assigning it directly leaves the handlers attached to the previous object.
        /// </summary>
        protected TBusObj _businessObject;       
        private DirtyPropertiesTracker ValidationDirtyProperties
        {
            get
            {
                if (_validationDirtyProperties == null)
                {
                    // If two threads race here, only the first tracker stored is kept. The other
                    // thread's new tracker is dropped, and both return the stored one.
                    Interlocked.CompareExchange(ref _validationDirtyProperties, new DirtyPropertiesTracker(), null);
                }
                return _validationDirtyProperties;
            }
        }
        /// <summary>
        /// Holds only results with a nonzero PrimaryCode. Entries are disposed before they are
        /// removed, and the partial path replaces this list with a new filtered copy instead of
        /// editing it in place.
        /// </summary>
        private IList<IUIValidationResult> _validationResults = new List<IUIValidationResult>();
        /// <summary>
        /// Serialises the background worker's union of results with the cache writes in the
        /// completion handler.
        /// </summary>
        private readonly object _validationResultsLock = new object();
        /// <summary>
        /// Static, so the app setting is read once for each closed generic type and later changes
        /// to it are ignored. A missing or unparsable value gives false.
        /// </summary>
        private static bool _shouldReduceNumberOfValidationServiceCalls = ShouldReduceNumberOfValidationServiceCalls();
        private bool _shouldValidateOnThread = true;
        /// <summary>
        /// Outstanding background validation requests; an item is added before its worker starts
        /// and removed when the worker completes.
        /// </summary>
        private readonly List<ValidationRequestQueueItem> _validationQueueItems = new List<ValidationRequestQueueItem>();
        private readonly object _validationQueueLockingObject = new object();
        /// <summary>
        /// One cache for each closed generic type, shared by every instance with that TBusObj.
        /// Lazy's default mode builds it only once, even when several threads ask for it together.
        /// </summary>
        private static readonly Lazy<LastValidationResultsList> _lastValidationResultsList = new Lazy<LastValidationResultsList>(() => new LastValidationResultsList());

        protected UIObject()
        {
           
        }

        /// <summary>
        /// Injection runs from the constructor, so overrides of OnBusinessObjectChanging and
        /// OnBusinessObjectChanged execute before any derived constructor body has run.
        /// </summary>
        protected UIObject(TBusObj businessObject) : this()
        {
            InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Injection resets IsDirty to false. This variant restores the earlier value in finally,
        /// so the flag survives even when injection throws.
        /// </summary>
        public void InjectBusinessObjectRetainingIsDirty(TBusObj businessObject)
        {
            var previousIsDirtyValue = IsDirty;
            try
            {
                InjectBusinessObject(businessObject);    
            }
            finally
            {
                IsDirty = previousIsDirtyValue;
            }
            
        }

        /// <summary>
        /// Swaps the wrapped object. Handlers are detached from the old object, IsDirty is cleared,
        /// and handlers are attached to the new one. A null argument is allowed: the old handlers
        /// are removed and nothing is subscribed.
        /// </summary>
        public void InjectBusinessObject(TBusObj businessObject)
        {
            // Check if entity is decorated; if so, return real (undecorated) one.
            var decoratedEntity = DecoratorFactory.GetDecoratedEntity(businessObject);

            //when IBusObj Injected
            OnBusinessObjectChanging(decoratedEntity);

            // Detaching first stops change events from the old object from marking this wrapper
            // dirty after the swap.
            if (_businessObject != null)
            {
                INotifyObjectPropertyChanged currentBusObjAsNotifable = _businessObject as INotifyObjectPropertyChanged;
                if (currentBusObjAsNotifable != null)
                {
                    currentBusObjAsNotifable.ObjectPropertyChanged -= BusinessObject_PropertyChanged;
                }
                IUIPropertyChanged currentBusObjAsUINotifable = _businessObject as IUIPropertyChanged;
                if (currentBusObjAsUINotifable != null)
                {
                    currentBusObjAsUINotifable.UIPropertyChanged -= BusinessObject_UIPropertyChanged;
                }
            }
            _businessObject = decoratedEntity;
            // A freshly injected object counts as unchanged, whatever its state was before.
            this.IsDirty = false;

            // Both event kinds are subscribed separately, since an object may implement either
            // interface, both, or neither.
            if (_businessObject != null)
            {
                IUIPropertyChanged busObjAsUINotifable = _businessObject as IUIPropertyChanged;
                if (busObjAsUINotifable != null)
                {
                    busObjAsUINotifable.UIPropertyChanged += BusinessObject_UIPropertyChanged;
                }

                INotifyObjectPropertyChanged busObjAsNotifable = _businessObject as INotifyObjectPropertyChanged;
                if (busObjAsNotifable != null)
                {
                    busObjAsNotifable.ObjectPropertyChanged += BusinessObject_PropertyChanged;
                }
            }

            // Runs after the subscriptions, so an override that changes the new object is already
            // observed by the handlers.
            OnBusinessObjectChanged();
        }

        /// <summary>
        /// Receives the incoming object while _businessObject still refers to the outgoing one, so
        /// overrides can compare the two.
        /// </summary>
        protected virtual void OnBusinessObjectChanging(TBusObj objectToInject)
        {
        }

        protected virtual void OnBusinessObjectChanged()
        {
        }

        public TBusObj BusinessObject
        {
            get
            {
                return _businessObject;
            }
        }

        /// <summary>
        /// True when the tracker holds a dirty property outside the given names. The check runs
        /// against the validation dirty set, not against IsDirty.
        /// </summary>
        public bool ContainsAnyDirtyPropertApartFrom(IEnumerable<string> excludedProperties)
        {
                return ValidationDirtyProperties.ContainsAnyPropertApartFrom(excludedProperties);
        }

        /// <summary>
        /// Marks the given UI properties dirty first, so they are revalidated even if nothing
        /// changed, and then validates synchronously.
        /// </summary>
        public IEnumerable<IUIValidationResult> ValidationResultsNoThread(IList<string> propertyNames)
        {
            SetDirtyProperties(propertyNames);
            return ValidationResults(propertyNames, false);
        }

        /// <summary>
        /// Clears the shared static cache, which affects every instance with the same TBusObj, not
        /// just this one.
        /// </summary>
        public void ClearValidationCache()
        {
            LastValidationResultsList.Clear();
        }

        /// <summary>
        /// Runs validation for the given UI properties, or for everything when the list is null or
        /// empty, and then filters the stored results.
        /// </summary>
        public override IEnumerable<IUIValidationResult> ValidationResults(IEnumerable<string> propertyNames, bool shouldRunInBackground = true)
        {
            // While this flag is set, business-object change events still set IsDirty but no
            // longer mark properties dirty or raise UI changes. The finally block keeps an
            // exception from leaving it set.
            SuppressUIPropertyChanged = true;

            try
            {
                ValidateUIModel(propertyNames, shouldRunInBackground);
            }
            finally
            {
                SuppressUIPropertyChanged = false;
            }

            // The query is lazy and reads the _validationResults field only when enumerated, so it
            // reflects whatever list is current at that moment.
            if (propertyNames == null || !propertyNames.Any())
                return _validationResults.Where(x => x.PrimaryCode != 0);

            IEnumerable<IUIValidationResult> ret = new List<IUIValidationResult>();
            // Example: for names ["Name","Age"], the fold starts empty, unions in the Name results
            // and then the Age results, and Union drops duplicates. A name with no stored results
            // adds nothing.
            return propertyNames.Aggregate(ret, (current, prop) => current.Union(_validationResults.Where(x => x.PropertyName == prop && x.PrimaryCode != 0)));
        }

        public IUIValidationResult FirstValidationResult(string propertyName)
        {
            // Returns null when the property has no result with a nonzero code.
            return ValidationResults(propertyName).FirstOrDefault();
        }

        /// <summary>
        /// Keeps one result for each distinct pair of property name and owning UI object: the first
        /// in the order the full result set yields. The result is a list, so later validations do
        /// not change it.
        /// </summary>
        public IEnumerable<IUIValidationResult> FirstValidationResults()
        {
            IEnumerable<IUIValidationResult> fullResults = ValidationResults();

            return fullResults.Select(x => new PropertyOwnerKey<string, IUIValidatable>(x.PropertyName, x.UIObject)).Distinct().Select(
                item => fullResults.First(x => x.UIObject == item.BusinessObject && x.PropertyName == item.PropertyName)).ToList();
        }

        /// <summary>
        /// Expands each UI name into its business-property mappings plus its secondary validation
        /// mappings, then validates only those. A null or empty name list means full validation.
        /// </summary>
        void ValidateUIModel(IEnumerable<string> propertyName, bool shouldRunInBackground)
        {
            //First time for property we will not have validation entry, so collect mapped object.
            //If Validation Entry exists and is not processing get cached rsults.
            if (propertyName != null && propertyName.Any())
            {
                List<UIPropertyMappingSummary> relatedBusObjProps = new List<UIPropertyMappingSummary>();

                foreach (var prop in propertyName)
                {
                    var busPropName = UIModelProperty.GetBusinessObjectPropertyName(GetType(), prop);
                    if (busPropName != null && busPropName.Any())
                    {
                        relatedBusObjProps.AddRange(busPropName);
                    }
                }

                foreach (string prop in propertyName)
                {
                    var secondaryPropName = UIModelProperty.GetSecondaryValidationPropertyNames(GetType(), prop);
                    if (secondaryPropName != null && secondaryPropName.Any())
                    {
                        relatedBusObjProps.AddRange(secondaryPropName);
                    }                    
                }

                // When none of the names map to anything, no validation runs and the caller only
                // filters the results already stored.
                if (!relatedBusObjProps.Any())
                    return;

                ProcessValidationForPropertyMapping(relatedBusObjProps, shouldRunInBackground);
            }
            else
            {
                ProcessValidationForPropertyMapping(null, shouldRunInBackground);
            }
        }

        /// <summary>
        /// Revalidates the dirty mappings, or everything when busObjPropMaps is null, then replaces
        /// the affected stored results and reports success for each UI property that has no
        /// blocking result.
        /// </summary>
        void ProcessValidationForPropertyMapping(IEnumerable<UIPropertyMappingSummary> busObjPropMaps, bool shouldRunInBackground)
        {
            //Get dirty properties                        
            List<UIPropertyMappingSummary> dirtyPropertyMappings = new List<UIPropertyMappingSummary>();
            if (busObjPropMaps != null)
            {
                // A mapping counts as dirty when the tracker marks it dirty or has never seen it,
                // so a property is validated on its first query.
                dirtyPropertyMappings.AddRange(busObjPropMaps.Where(IsDirtyProperty));
            }

            // When mappings were given but none are dirty, the stored results are left as they are
            // and the caller filters them.
            if (busObjPropMaps != null && !dirtyPropertyMappings.Any())
            {
                return;
            }

            // In the full path dirtyPropertyMappings is empty, so ProduceUIValidationResults also
            // treats the request as full validation.
            IEnumerable<IUIValidationResult> medRes = ProduceUIValidationResults(dirtyPropertyMappings, shouldRunInBackground);

            bool mapNotProvided = busObjPropMaps == null || !busObjPropMaps.Any();
            IEnumerable<IUIValidationResult> compRes = new List<IUIValidationResult>();
            // Full path: every dirty flag is reset, every stored result is disposed and dropped,
            // and the extension point is asked for all wrapped properties by passing an empty
            // name.
            if (mapNotProvided)
            {
                ValidationDirtyProperties.ResetDirtyProperties();
                
                _validationResults.ForEach(x => ((IDisposable)x).Dispose());
                _validationResults.Clear();

                IEnumerable<IUIValidationResult> wrappedRes = ExtendUIValidationResults(string.Empty);
                if (wrappedRes != null)
                {
                    compRes = compRes.Concat(wrappedRes);
                }
            }
            else
            {
                // Partial path: for each dirty mapping, the old results of every UI property
                // mapped to it are disposed and removed, and then its dirty flag is cleared.
                foreach (UIPropertyMappingSummary curProp in dirtyPropertyMappings)
                {
                    foreach (var uiModelProp in UIModelProperty.GetUIModelPropertyNames(GetType(), curProp.MappedType, curProp.PropertyName, curProp.MappedKey))
                    {
                        var propName = uiModelProp;
                        _validationResults.Where(x => x.PropertyName == propName).ForEach(x => ((IDisposable)x).Dispose());
                        _validationResults = _validationResults.Where(x => x.PropertyName != propName).ToList();
                    }

                    
                    ValidationDirtyProperties.ResetDirtyProperty(curProp);
                    
                    IEnumerable<IUIValidationResult> wrappedRes = ExtendUIValidationResults(curProp.PropertyName);
                    if (wrappedRes != null)
                    {
                        compRes = compRes.Concat(wrappedRes);
                    }                                            
                }
            }

            if (compRes.Any())
            {
                // Union comput. props. - possible overlap between medRes and compRes 
                medRes = medRes.Concat(compRes);
            }

            // New service and extended results are added together; those with PrimaryCode 0 are
            // not stored.
            medRes.Where(x => x.PrimaryCode != 0).ForEach(x => _validationResults.Add(x));

            //Call OnValidationSuccess
            if (mapNotProvided)
            {
                OnValidationSuccess(string.Empty);
            }
            else
            {
                // If a background run was started, medRes is empty here, so success is reported
                // now and the real results arrive later through the cache.
                foreach (UIPropertyMappingSummary curProp in dirtyPropertyMappings)
                {
                    foreach (var uiModelProp in UIModelProperty.GetUIModelPropertyNames(GetType(), curProp.MappedType, curProp.PropertyName, curProp.MappedKey))
                    {
                        var propName = uiModelProp;
                        // Success is reported for a UI property unless a result for it has a
                        // severity other than Severity.None. Results with Severity.None do not block it.
                        if (!medRes.Any(x => x.PropertyName.Equals(propName) && x.Severity != Severity.None))
                        {
                            OnValidationSuccess(propName);
                        }
                    }
                }
            }
        }

        protected IEnumerable<IUIValidationResult> ExtendUIValidationResults(string wrappedPropertyName)
        {
            // Starts the extension point with an empty list, so the base implementation adds
            // nothing.
            return ExtendUIValidationResults(new List<IUIValidationResult>(), wrappedPropertyName);
        }

        /// <summary>
        /// Looks for wrapped proeprties and check whether their validation is up-to-date.
        /// </summary>
        /// <returns>New results for wrapped properties and all errors and warnings.</returns>
        protected virtual IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results,
            string wrappedPropertyName)
        {
            // Base implementation returns the list it was given; overrides add results for wrapped
            // properties.
            return results;
        }

        protected virtual bool ExtendUIValidationResultsShouldValidateProperty(string wrappedPropertyName, string param)
        {
            // Helper for overrides: an empty name means full validation, so every wrapped property
            // qualifies; otherwise only an exact match does.
            return string.IsNullOrEmpty(wrappedPropertyName) || (wrappedPropertyName.Equals(param));
        }

        /// <summary>
        /// Groups the mappings by the object they resolve to and validates each object once, with
        /// the property names that belong to it.
        /// </summary>
        protected virtual IEnumerable<IUIValidationResult> ProduceUIValidationResults(
            IEnumerable<UIPropertyMappingSummary> businessObjectPropertyMappings, bool shouldRunInBackground)
        {
            List<IUIValidationResult> uiResults = new List<IUIValidationResult>();
            bool mapNotProvided = businessObjectPropertyMappings == null || businessObjectPropertyMappings.Count() == 0;

            Dictionary<object, IList<UIPropertyMappingSummary>> objectsAndTheirPropMaps =
                new Dictionary<object, IList<UIPropertyMappingSummary>>();
            // Example: mappings Name→Customer and City→Customer produce a single Customer entry
            // holding both mappings. Mappings whose object resolves to null are skipped.
            if (!mapNotProvided)
            {
                foreach (UIPropertyMappingSummary mapping in businessObjectPropertyMappings)
                {
                    object busObj = GetObjectByMapping(mapping);
                    if (busObj != null)
                    {
                        if (objectsAndTheirPropMaps.ContainsKey(busObj))
                        {
                            objectsAndTheirPropMaps[busObj].Add(mapping);
                        }
                        else
                        {
                            objectsAndTheirPropMaps.Add(busObj, new List<UIPropertyMappingSummary> {mapping});
                        }
                    }
                }
            }
            else
            {
                //If no prop map was passed, we are doing full validation -> Object level + wrapped objects.                
                foreach (var obj in GetWrappedObjects())
                {
                    // Full validation uses each wrapped object with a null mapping list, which
                    // makes its property list null as well.
                    if (!objectsAndTheirPropMaps.ContainsKey(obj))
                    {
                        objectsAndTheirPropMaps.Add(obj, null);
                    }
                }
            }

            foreach (KeyValuePair<object, IList<UIPropertyMappingSummary>> pair in objectsAndTheirPropMaps)
            {
                var obj = pair.Key;
                var propMaps = pair.Value;
                IEnumerable<string> propertyNames = (propMaps != null && propMaps.Any())
                    ? propMaps.Select(x => x.PropertyName)
                    : null;

                // Nested UI models validate themselves, and their results are converted to belong
                // to this model. Plain business objects go to the validation service.
                IUIValidatable uiObject = obj as IUIValidatable;
                if (uiObject != null)
                {
                    IEnumerable<IUIValidationResult> validationResult =
                        uiObject.ValidationResults(propertyNames, shouldRunInBackground);
                    if (validationResult != null && validationResult.Any())
                    {
                        uiResults.AddRange(UIResultConversion.ConvertUIResultsByType(this, validationResult));
                    }
                }
                else
                {
                    IEnumerable<IValidationResult> validationResult = GetValidationResults(obj, propertyNames,
                        shouldRunInBackground);
                    if (validationResult != null && validationResult.Any())
                    {
                        // Results are attached to mapped UI properties when mappings exist; in the
                        // full path they are converted at object level using the context.
                        if (propMaps != null)
                        {
                            AddObjectPropertyIValidationResultsToUIValidationResults(propMaps, validationResult,
                                uiResults);
                        }
                        else
                        {
                            UIValidationResultExtensions.AddFullObjectIValidationResultsToUIValidationResults(Context, validationResult, uiResults);
                        }
                    }
                }
            }

            return uiResults;
        }

        /// <summary>
        /// Turns service results into UI results. For each mapping, and for each UI property mapped
        /// to it, results for that business property or with no property name become entries under
        /// the UI name.
        /// </summary>
        void AddObjectPropertyIValidationResultsToUIValidationResults(IList<UIPropertyMappingSummary> propMaps, IEnumerable<IValidationResult> res, List<IUIValidationResult> uiResults)
        {
            foreach (UIPropertyMappingSummary prop in propMaps)
            {
                foreach (string uiModelPropName in UIModelProperty.GetUIModelPropertyNames(GetType(), prop.MappedType, prop.PropertyName, prop.MappedKey))
                {
                    UIPropertyMappingSummary prop1 = prop;
                    // Results with a null PropertyName are object-level, so they are attached to
                    // every UI property being converted. An empty mapping name takes every result.
                    var allPropResults = (!string.IsNullOrEmpty(prop.PropertyName))
                        ? res.Where(x => x.PropertyName == null || x.PropertyName.Equals(prop1.PropertyName))
                        : res;

                    if (allPropResults.Any())
                    {
                        foreach (var err in allPropResults)
                        {
                            var types = UIModel.GetUIModelTypeForBusinessObjectType(err.BusinessObject);

                            // With a context, the UI model type is chosen to match the linked
                            // view; otherwise the first candidate type is used.
                            var uiModelType = (Context != null)
                                ? UIModel.GetSingleUIModelType(types, Context.LinkedView)
                                : types.ElementAt(0);

                            // A UI model is created around the business object that owns the
                            // result and given this model's factory and context, so it can serve
                            // as the result's owner.
                            var uim = (IUIObject)Factory.CreateInstance(uiModelType, err.BusinessObject);
                            uim.Factory = Factory;
                            ((IUIContextInjector)uim).SetContext(Context);
                            uiResults.Add(new UIValidationResult(uim, uiModelPropName, err));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there is no service, and empty when the rules show no call is needed.
        /// Otherwise results come from the cache or from a synchronous or background Validate call.
        /// </summary>
        protected virtual IEnumerable<IValidationResult> GetValidationResults(object businessObject,
            IEnumerable<string> propertyNames, bool shouldRunInBackground = true)
        {
            if (ValidationService == null)
            {
                return null; 
            }

            if (!IsValidationRequired(businessObject, propertyNames))
            {
                return Enumerable.Empty<IValidationResult>();
            }

            if (propertyNames != null && propertyNames.Any())
            {
                //Do not re-run validation when edit the same value
                IEnumerable<IValidationResult> results;
                // Returns from the cache only when every property hits; a partial hit revalidates
                // all of the given names.
                if (GetCachedValidationResults(businessObject, propertyNames, out results))
                    return results;
            }

            IEnumerable<IValidationResult> allResults;
            if (propertyNames == null || !propertyNames.Any())
            {
                // Full validation caches its results for each pair of owner object and property,
                // keyed by the value read from the owner's runtime type.
                allResults = ValidationService.Validate(businessObject);

                var groupedByOwner = allResults.GroupBy(s => new PropertyOwnerKey<string,object>(s.PropertyName,s.BusinessObject));
                foreach (var ownerGroup in groupedByOwner)
                {
                    // Results with no property name are object-level and have no value to key on,
                    // so they are not cached.
                    if (!string.IsNullOrEmpty(ownerGroup.Key.PropertyName))
                    {
                        var value = GetPropertyValue(ownerGroup.Key.BusinessObject, ownerGroup.Key.PropertyName, false);
                        LastValidationResultsList.Add(ownerGroup.Key.BusinessObject, ownerGroup.Key.PropertyName, value, ownerGroup, true);
                    }
                }
            }
            else
            {
                allResults = new List<IValidationResult>();
                if (shouldRunInBackground)
                {
                    // The call returns at once with an empty list. The worker later fills the
                    // cache, and the next query for these properties is answered from it.
                    BeginBackgroundWorkerValidation(businessObject, propertyNames, allResults);
                    return new List<IValidationResult>(); //Do not propagate partial results
                }
                allResults = ValidationService.Validate(businessObject, propertyNames.ToList());
            }

            // With exactly one property, results are stored under its current value and read back
            // through the cache, so callers get the same selection the cache would give.
            if (propertyNames != null && propertyNames.Count() == 1)
            {
            var value = GetPropertyValue(businessObject, propertyNames.ElementAt(0), false);
                LastValidationResultsList.Add(businessObject, propertyNames.ElementAt(0), value, allResults, true);
                return LastValidationResultsList.SelectItemResults(businessObject, propertyNames.ElementAt(0), value);    
            }

            return allResults;
        }

        /// <summary>
        /// True only when the setting exists and parses as true; for example "True" gives true, and
        /// a missing or "yes" value gives false.
        /// </summary>
        private static bool ShouldReduceNumberOfValidationServiceCalls()
        {
            bool shouldReduceNumberOfValidationServiceCalls;
            bool result = bool.TryParse(ConfigurationManager.AppSettings["ReduceNumberOfValidationServiceCalls"], out shouldReduceNumberOfValidationServiceCalls);
            return result && shouldReduceNumberOfValidationServiceCalls;
        }

        /// <summary>
        /// With the setting on, a call is skipped only when every rule of the business type either
        /// targets a property outside the list or is server independent.
        /// </summary>
        private bool IsValidationRequired(object businessObject, IEnumerable<string> propertyNames)
        {
            if(_shouldReduceNumberOfValidationServiceCalls)
            {
                var businessObjectType = GetBusinessObjectType();
                var validationRules = ValidationService.GetValidationRules(businessObjectType);

                if (validationRules == null || !validationRules.Any())
                {
                    return true;
                }

                if (propertyNames == null || !propertyNames.Any())
                {
                    return true;
                }

                // Example: rules A (server independent) and B. Properties [A] give false and no
                // call; properties [B] give true. No rules, or no names, always gives true.
                if (validationRules.All(x => !propertyNames.Contains(x.PropertyName) || x.IsServerIndependent))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Walks the names in order and stops at the first name whose cached entry is not current.
        /// The out parameter then holds partial results, which the caller ignores when false is
        /// returned.
        /// </summary>
        private bool GetCachedValidationResults(object businessObject, IEnumerable<string> propertyNames, out IEnumerable<IValidationResult> validationResults)
        {
            bool allHit = true;
            validationResults = Enumerable.Empty<IValidationResult>();
            
            foreach (var curProp in propertyNames)
            {
                object propertyValue;
                if (ShouldReturnLastResults(businessObject, curProp, out propertyValue))
                {
                    validationResults = validationResults.Union(LastValidationResultsList.SelectItemResults(businessObject, curProp, propertyValue));

                    //Has results -> good
                }
                else
                {
                    allHit = false;
                    break;
                }
            }
            return allHit;
        }

        /// <summary>
        /// Records the request and reads the property values on the calling thread, then starts a
        /// worker that validates and hands the parameters to the completion handler.
        /// </summary>
        private void BeginBackgroundWorkerValidation(object businessObject, IEnumerable<string> propertyNames,
            IEnumerable<IValidationResult> results)
        {
            var busObjType = GetBusinessObjectType();
            // The hash is 0 for a null object. Names are made distinct so each one appears once in
            // the item and in the value snapshot.
            ValidationRequestQueueItem queueItem = new ValidationRequestQueueItem
            {
                BusinessObjectType = busObjType,
                PropertyNames = propertyNames.Distinct(),
                HashCode = businessObject != null ? businessObject.GetHashCode() : 0
            };
            lock (_validationQueueLockingObject)
            {
                _validationQueueItems.Add(queueItem);
            }

            //I need to figure out value of propertyName here, do not do it in background thread, buz of possible thread access issues
            //or it needs to be synced with main binding operation in the wpf dispatcher
            Dictionary<string, object> values = new Dictionary<string, object>();
            // Values are keyed by the distinct names, so Add cannot throw on a name that appears
            // twice. The snapshot fixes which value the results are cached under.
            foreach (var prop in queueItem.PropertyNames)
            {
                var value = GetPropertyValue(businessObject, prop, true);
                values.Add(prop, value);
            }

            BackgroundWorker validationBackgroundWorker = new BackgroundWorker();
            validationBackgroundWorker.DoWork += validationBackgroundWorker_DoWork;
            validationBackgroundWorker.RunWorkerCompleted += validationBackgroundWorker_RunWorkerCompleted;
            validationBackgroundWorker.RunWorkerAsync(new ValidationBackGroundWorkerParams
            {
                PropertyNames = propertyNames,
                ObjectToValidate = businessObject,
                ValidationResults = results,
                QueueItem = queueItem,               
                PropertyValues = values
            });
        }

        /// <summary>
        /// Reads a property value by reflection and returns null when the property cannot be found
        /// or its getter throws.
        /// </summary>
        private object GetPropertyValue(object businessObject, string propertyName, bool useDefault = true)
        {
            Type busObjType = businessObject.GetType();
            if (useDefault)
            {
                // With useDefault, the lookup uses TBusObj from the IUIObject`1 interface instead
                // of the runtime type, so members declared on that type are found even on
                // decorated or derived objects.
                busObjType = GetBusinessObjectType(GetType());
            }
            PropertyInfo propInfo = busObjType.GetProperty(propertyName);
            object propertyValue = null;
            if (propInfo != null)
            {
                try
                {
                    propertyValue = propInfo.GetValue(businessObject, null);
                }
                catch
                {
                    return propertyValue;
                }
            }
            else
            {
                // GetProperty on an interface type does not search its base interfaces, so those
                // are tried one by one; the search stops at the first interface that declares the
                // name.
                foreach (var inter in busObjType.GetInterfaces())
                {
                    var propInfoInter = inter.GetProperty(propertyName);
                    if (propInfoInter != null)
                    {
                        try
                        {
                            propertyValue = propInfoInter.GetValue(businessObject, null);
                        }
                        catch
                        {
                        }
                        break;
                    }
                }
            }

            return propertyValue;
        }

        /// <summary>
        /// Runs on the synchronization context that was current when RunWorkerAsync was called. It
        /// stores the results per property under the values captured earlier, then raises UI
        /// changes so bindings query again.
        /// </summary>
        void validationBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled)
                {
                    return;
                }

                // FileLockedException is dropped silently. Any other error is rethrown here with
                // its original stack trace, on this handler's thread rather than the worker's.
                if (e.Error != null)
                {
                    if (e.Error is VALNEVIK.Huxley.API.FileLockedException)
                    {
                        return;
                    }

                    //Throw it back to the UI thread
                    ExceptionDispatchInfo.Capture(e.Error).Throw();
                }

                var backWorkerParam = e.Result as ValidationBackGroundWorkerParams;
                if (backWorkerParam == null)
                {
                    throw new ArgumentException("worker params is null");
                }

                // The original, possibly repeated, names are iterated; a repeated name stores the
                // same entry again under the same captured value.
                lock (_validationResultsLock)
                {
                    foreach (string property in backWorkerParam.PropertyNames)
                    {
                        string closureProp = property;
                        var groundWorkerParamValidationResults =
                            backWorkerParam.ValidationResults.Where(
                                r => !string.IsNullOrEmpty(r.PropertyName) && r.PropertyName.Equals(closureProp));

                        LastValidationResultsList.Add(backWorkerParam.ObjectToValidate, closureProp,
                            backWorkerParam.PropertyValues[closureProp],
                            groundWorkerParamValidationResults,
                            true);
                    }
                }

                lock (_validationQueueLockingObject)
                {
                    _validationQueueItems.Remove(backWorkerParam.QueueItem);
                }

                // Each UI name goes through the sealed string overload, which marks it dirty
                // again. The next query therefore revalidates it and is answered from the cache
                // just filled.
                foreach (string prop in backWorkerParam.PropertyNames)
                {
                    foreach (
                        string uiProp in
                            UIModelProperty.GetUIModelPropertyNames(GetType(), backWorkerParam.ObjectToValidate.GetType(),
                                prop))
                    {
                        InvokeUIPropertyChanged(uiProp);
                    }
                }
            }
            finally
            {
                // Handlers are removed and the worker is disposed whatever happened above, so each
                // worker serves one request.
                BackgroundWorker backgroundWorker = sender as BackgroundWorker;
                if (backgroundWorker != null)
                {
                    backgroundWorker.DoWork -= validationBackgroundWorker_DoWork;
                    backgroundWorker.RunWorkerCompleted -= validationBackgroundWorker_RunWorkerCompleted;
                    backgroundWorker.Dispose();
                }
            }
        }

        private static LastValidationResultsList LastValidationResultsList
        {
            get
            {
                return _lastValidationResultsList.Value;
            }
        }

        /// <summary>
        /// Runs on a worker thread. It validates the given names and replaces the parameter's
        /// results with their union with the new ones, then passes the parameters on as the result.
        /// </summary>
        void validationBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ValidationBackGroundWorkerParams workerParams = e.Argument as ValidationBackGroundWorkerParams;
            if (workerParams == null)
            {
                throw new ArgumentException("worker params is null");
            }
            
            if(ValidationService!=null)
            {
                IEnumerable<IValidationResult> res = OnBackgroundWorkerValidate(workerParams.ObjectToValidate, workerParams.PropertyNames.ToList());
            
                if (res != null)
                {
                    lock (_validationResultsLock)
                    {
                        workerParams.ValidationResults = workerParams.ValidationResults.Union(res);
                    }
                }
            }            

            e.Result = workerParams;
        }

        /// <summary>
        /// Override point for the background call; it runs on the worker thread, so overrides must
        /// not touch UI-bound state.
        /// </summary>
        protected virtual IEnumerable<IValidationResult> OnBackgroundWorkerValidate(object entity, IEnumerable<string> propertyNames)
        {
            return ValidationService.Validate(entity, propertyNames);
        }

        public virtual bool ShouldValidateOnThread
        {
            get { return _shouldValidateOnThread; }
            set { _shouldValidateOnThread = value; }
        }

        /// <summary>
        /// True when the cache entry for this object, property and current value is reported as up
        /// to date. The value read is handed back for the cache lookup.
        /// </summary>
        private bool ShouldReturnLastResults(object businessObject, string propertyName, out object propertyValue)
        {
            propertyValue = null;

            Type busObjType = GetBusinessObjectType();
            PropertyInfo propInfo = busObjType.GetProperty(propertyName);
            if (propInfo != null)
            {
                try
                {
                    propertyValue = propInfo.GetValue(businessObject, null);
                    if (LastValidationResultsList.ItemUptoDate(businessObject, propertyName, propertyValue))
                    {
                        return true;
                    }
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                foreach (var inter in busObjType.GetInterfaces())
                {
                    var propInfoInter = inter.GetProperty(propertyName);
                    if (propInfoInter != null)
                    {
                        propertyValue = propInfoInter.GetValue(businessObject, null);
                        if (LastValidationResultsList.ItemUptoDate(businessObject, propertyName, propertyValue))
                        {
                            return true;
                        }
                        break;
                    }
                }
            }

            return false;
        }

        protected sealed override void SetDirtyProperty(UIPropertyMappingSummary mapping)
        {
            // Sealed so that every path that marks a mapping dirty goes through the shared
            // tracker.
            ValidationDirtyProperties.SetDirtyProperty(mapping);
        }

        private bool IsDirtyProperty(UIPropertyMappingSummary mapping)
        {
            return ValidationDirtyProperties.IsPropertyAbsentOrDirty(mapping);
        }

        /// <summary>
        /// Called after validation for each UI property without blocking results, or once with an
        /// empty name after full validation.
        /// </summary>
        protected virtual void OnValidationSuccess(string propertyName)
        {
        }

        /// <summary>
        /// Default resolves every mapping to the wrapped object; overrides return nested objects so
        /// they are validated separately.
        /// </summary>
        public virtual object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            return BusinessObject;
        }

        /// <summary>
        /// List business objects supply their own rules; otherwise the service's rules for TBusObj
        /// are converted. Returns null when neither source is available.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
        {
            if (BusinessObject is IUIObjectList)
            {
                IUIObjectList objList = (IUIObjectList)BusinessObject;
                var rules = objList.GetObjectRules();
                return UIRuleConversion.ConvertUIRulesByType(uiObjectType, rules);
            }
            else if (ValidationService != null)
            {
                Type busObjType = GetBusinessObjectType();
                var res = ValidationService.GetValidationRules(busObjType);
                if (res != null)
                {
                    return UIRuleConversion.ConvertBusRulesToUIRules(uiObjectType, res);
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the last generic interface whose definition is named IUIObject`1 and returns its
        /// type argument. Example: a model deriving from UIObject&lt;Order&gt; yields
        /// typeof(Order). LINQ's Last throws when no such interface exists.
        /// </summary>
        private Type GetBusinessObjectType(Type type = null)
        {
            if (type == null)
            {
                type = GetType();
            }
            var busObjMarkerInterface = type.GetInterfaces().Where(x => x.IsGenericType && x.IsInterface).Last(x => x.GetGenericTypeDefinition().Name == "IUIObject`1");
            return busObjMarkerInterface.GetGenericArguments().First();
        }

        /// <summary>
        /// Maps a business property change to the UI properties bound to it, marks them dirty and
        /// raises their change notifications.
        /// </summary>
        private void BusinessObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //mark UIObject as Dirty, need here for all objects which are not IUIModel, they do not raise this state change
            IsDirty = true;

            if (SuppressUIPropertyChanged)
            {
                return;
            }

            Type simpleChangingBusObjType = GetBusinessObjectType();
            string[] uiModelProp = UIModelProperty.GetUIModelPropertyNames(GetType(), simpleChangingBusObjType, e.PropertyName);
            if (uiModelProp == null || !uiModelProp.Any())
            {
                return;
            }

            this.SetDirtyProperties(uiModelProp);
            InvokeUIPropertyChanged(uiModelProp);
        }

        /// <summary>
        /// Handles changes reported by nested UI objects. The mapping is first looked up with the
        /// changed object's identity, and then without one.
        /// </summary>
        private void BusinessObject_UIPropertyChanged(object sender, UIPropertyChangedEventArgs e)
        {
            if (SuppressUIPropertyChanged)
            {
                return;
            }                    

            var changedBusObj = e.ChangedObject as IUIObject;
            if (changedBusObj == null)
                return;

            var changedObjTypeIdentity = changedBusObj.GetIdentity();
            string[] uiModelProp = UIModelProperty.GetUIModelPropertyNames(GetType(), e.ChangedObject.GetType(), e.PropertyName, changedObjTypeIdentity);
            // When no mapping is keyed to this identity, the generic mapping for the type is used
            // and the dirty mapping is recorded with a null key.
            if (uiModelProp == null || !uiModelProp.Any())
            {
                changedObjTypeIdentity = default(int?);
                uiModelProp = UIModelProperty.GetUIModelPropertyNames(GetType(), e.ChangedObject.GetType(), e.PropertyName, changedObjTypeIdentity);
            }

            // The business-level mapping is marked too, so the next validation of the nested
            // property sees it as dirty.
            var map = new UIPropertyMappingSummary(e.PropertyName, e.ChangedObject.GetType(), changedObjTypeIdentity, false);
            this.SetDirtyProperty(map);

            this.SetDirtyProperties(uiModelProp);
            InvokeUIPropertyChanged(uiModelProp);
        }

        /// <summary>
        /// Calls the base method directly, so the properties are not marked dirty again; callers
        /// mark them before calling.
        /// </summary>
        private void InvokeUIPropertyChanged(IEnumerable<string> uiPropertyNames)
        {
            foreach (string prop in uiPropertyNames)
            {
                OnPropertyChanged(prop);
                base.InvokeUIPropertyChanged(prop);
            }
        }

        /// <summary>
        /// Sealed so that raising a UI change by name always marks its business and secondary
        /// mappings dirty first.
        /// </summary>
        protected sealed override void InvokeUIPropertyChanged(string propertyName)
        {
            SetDirtyProperty(propertyName);            
            base.InvokeUIPropertyChanged(propertyName);
        }

        /// <summary>
        /// Raises both the binding notification and the UI notification, with dirty marking, for
        /// one UI property.
        /// </summary>
        protected void InvokeBindingPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
            InvokeUIPropertyChanged(propertyName);
        }

        /// <summary>
        /// Marks dirty every business mapping and every secondary validation mapping of a UI
        /// property. A name with neither changes nothing.
        /// </summary>
        private void SetDirtyProperty(string propertyName)
        {
            UIPropertyMappingSummary[] props = UIModelProperty.GetBusinessObjectPropertyName(GetType(), propertyName);
            if (props != null)
            {
                props.ForEach(SetDirtyProperty);
            }

            var compTest = UIModelProperty.GetSecondaryValidationPropertyNames(GetType(), propertyName);
            if(compTest!=null)
            {
                compTest.ForEach(SetDirtyProperty);
            }
        }

        private void SetDirtyProperties(IEnumerable<string> propertyNames)
        {
            foreach (string propName in propertyNames)
            {
                SetDirtyProperty(propName);
            }
        }

        /// <summary>
        /// Collects the distinct objects that non-internal mappings resolve to, in order of first
        /// appearance, for use in full validation.
        /// </summary>
        public virtual IEnumerable<object> GetWrappedObjects()
        {
            IList<object> ret = new List<object>();
            foreach (var pair in UIModelProperty.GetUIPropertyMappings(GetType()))
            {
                foreach (UIPropertyMappingSummary mapping in pair.Value.Where(x => !x.InternalMapping))
                {
                    UIPropertyMappingSummary map = mapping;
                    if (map.MappedType == null) // Means propName only mapping but we are calling ValidationResults on uimodel.
                    {
                        // Gives a name-only mapping TBusObj as its type, so GetObjectByMapping can
                        // resolve it.
                        map = new UIPropertyMappingSummary(mapping.PropertyName, GetBusinessObjectType(), mapping.MappedKey, mapping.InternalMapping);
                    }
                    var mappedObject = GetObjectByMapping(map);
                    if (mappedObject != null && !ret.Contains(mappedObject))
                    {
                        ret.Add(mappedObject);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// The casts to object avoid recursing into this operator. Two nulls are equal, and null is
        /// never equal to an instance.
        /// </summary>
        public static bool operator ==(UIObject<TBusObj> obj1, UIObject<TBusObj> obj2)
        {
            if ((object)obj1 != null)
            {
                return obj1.Equals(obj2);
            }

            return (object)obj2 == null;
        }

        public static bool operator !=(UIObject<TBusObj> obj1, UIObject<TBusObj> obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Equal only for the same instance, or for the same runtime type with identities that are
        /// both present and equal. Example: 7 and 7 are equal, 7 and 0 are not, and a missing
        /// identity is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }    

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (GetType() != obj.GetType())
            {
                return false;
            }

            if (obj is IUIObject<TBusObj>)
            {
                var uiObj = (IUIObject<TBusObj>) obj;
                var idOfThis = GetIdentity();
                if(!idOfThis.HasValue)
                {
                    return false;
                }
                var idOfObj = uiObj.GetIdentity();
                if (!idOfObj.HasValue)
                {
                    return false;
                }
                //It this is transient, and there is no defined equality barrier - dont conside them equal.
                if (idOfObj.Value == 0 && idOfThis.Value == 0 )
                {
                    //I.e. if there is no id or identity is 0, consider that object equals only itself
                    return false;
                }
                return idOfThis.Equals(idOfObj);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The base hash follows the identity, so two equal wrappers hash alike.
            return base.GetHashCode();
        }

        /// <summary>
        /// Detaches both handlers and disposes the wrapped object if it is disposable. The shared
        /// cache is cleared for every instance of this type, but only when an object was wrapped.
        /// </summary>
        public override void Cleanup()
        {
            if (_businessObject != null)
            {
                INotifyObjectPropertyChanged currentBusObjAsNotifable = _businessObject as INotifyObjectPropertyChanged;
                if (currentBusObjAsNotifable != null)
                {
                    currentBusObjAsNotifable.ObjectPropertyChanged -= BusinessObject_PropertyChanged;
                }
                IUIPropertyChanged busObjAsUINotifable = _businessObject as IUIPropertyChanged;
                if (busObjAsUINotifable != null)
                {
                    busObjAsUINotifable.UIPropertyChanged -= BusinessObject_UIPropertyChanged;
                }
                var disp = _businessObject as IDisposable;
                if(disp != null)
                {
                    disp.Dispose();
                }

                LastValidationResultsList.Clear();
            }
            base.Cleanup();
        }

        /// <summary>
        /// Pushes the new context down to a list business object. Such objects are expected to also
        /// implement IUIModelList, since the cast throws otherwise.
        /// </summary>
        protected override void OnAfterSetContext()
        {
            base.OnAfterSetContext();
            IUIObjectList list = BusinessObject as IUIObjectList;
            if (list != null)
            {
                ((IUIModelList)list).SetContext(Context);
            }
        }

        /// <summary>
        /// Hands the current validation service to a list business object, so its items validate
        /// with the same service.
        /// </summary>
        protected sealed override void OnAfterSetValidator()
        {
            base.OnAfterSetValidator();
            IUIObjectList list = BusinessObject as IUIObjectList;
            if (list != null)
            {
                list.SetValidator(ValidationService);
            }
        }

        /// <summary>
        /// Returns only what the extension point produces for all wrapped properties; the
        /// validation service is not called and the stored results are unchanged.
        /// </summary>
        public IEnumerable<IUIValidationResult> ValidationResultsLocal()
        {
            return ExtendUIValidationResults(string.Empty);
        }

        /// <summary>
        /// Carries one request from BeginBackgroundWorkerValidation through the worker to the
        /// completion handler. ValidationResults starts empty and is replaced by a union on the
        /// worker.
        /// </summary>
        internal class ValidationBackGroundWorkerParams
        {
            internal IEnumerable<string> PropertyNames;
            internal object ObjectToValidate;
            internal Dictionary<string, object> PropertyValues;
            internal IEnumerable<IValidationResult> ValidationResults;
            internal ValidationRequestQueueItem QueueItem;
        }
    }
}
