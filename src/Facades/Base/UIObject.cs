using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.ValidationExtensions;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Model.Caching;

namespace VALNEVIK.Huxley.UI.Model.Facades.Base
{
    /// <summary>
    /// Base for screen-facing wrappers around business records. It shares one factory, context and
    /// validator with every child it builds, tracks unsaved changes, and raises change notices up
    /// the wrapper tree. Two wrappers count as equal when they have the same runtime type and the
    /// same non-null identity.
    /// </summary>
    public abstract class UIObject : IUIObject, IUIValidatable, IUIPropertyChanged, IUIContextInjector, INotifyPropertyChanged
    {
        private IUIContext _context;
        private IValidator _validationService;

        protected UIObject()
        {
            Factory = DefaultFactory.Instance;
        }

        public IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules()
        {
            var uiObjectType = GetType();

            // Rules are kept per wrapper type in the context. A null from the context means
            // nothing is stored yet, so the rules are rebuilt. A type whose rules build to null is
            // therefore rebuilt on every call. Without a context, the rules are rebuilt on every
            // call and never stored.
            if (Context != null)
            {
                var rules = Context.GetObjectRules(uiObjectType);
                if (rules != null)
                    return rules;
            }

            // The override GetRules supplies the base rules, and ExtendUIRules may add to them.
            // Either one can return null, and that null passes straight through to the caller.
            var uiRules = BuildRules(uiObjectType);

            PopulateEntityRulesDictionary(uiObjectType, uiRules);

            return uiRules;
        }

        private void PopulateEntityRulesDictionary(Type uiObjectType, IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            if (Context != null)
                Context.SetObjectRules(uiObjectType, uiRules);
        }


        private IEnumerable<IUIBusinessRuleDescriptor> BuildRules(Type uiObjectType)
        {
            var rules = GetRules(uiObjectType);
            return ExtendUIRules(rules);
        }

        protected virtual IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType)
        {
            // By default a wrapper has no rules of its own.
            return null;
        }

        protected virtual IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            return uiRules;
        }

        public void SetContext(IUIContext context)
        {
            _context = context;

            OnAfterSetContext();
        }

        public void SetValidator(IValidator validator)
        {
            _validationService = validator;

            OnAfterSetValidator();
        }

        /// <summary>
        /// Occurs after the <see cref="IUIContext"/> has been set on the instance.
        /// </summary>
        protected virtual void OnAfterSetContext()
        {
        }

        /// <summary>
        /// Occurs after the <see cref="IValidator"/> has been set on the instance.
        /// </summary>
        protected virtual void OnAfterSetValidator()
        {
        }

        protected IUIContext Context
        {
            get { return _context; }
        }

        protected IValidator ValidationService
        {
            // The cast uses as, so an override of GetValidator that returns something other than
            // an IValidator gives null here instead of throwing.
            get { return GetValidator() as IValidator; }
        }

        /// <summary>
        /// Gets the <see cref="IValidator"/> used by <see cref="ValidationService"/>.
        /// </summary>
        /// <remarks>
        /// This defaults to the validator that was set on the instance but UIObjects that have complex validation scenarios can override this.
        /// </remarks>
        /// <returns>The <see cref="IValidator"/> to use.</returns>
        protected virtual object GetValidator()
        {
            return _validationService;
        }

        protected void BindUIPropertyChanged(IUIObject uiObject)
        {
            ((IUIPropertyChanged)uiObject).UIPropertyChanged += childObject_UIEntityPropertyChanged;
        }

        protected void UnbindUIPropertyChanged(IUIObject uiObject)
        {
            ((IUIPropertyChanged)uiObject).UIPropertyChanged -= childObject_UIEntityPropertyChanged;
        }

        public IFactory Factory { get; set; }

        protected IUIObject BuildUIObject(object busObject)
        {
            if (busObject == null)
                return null;

            // Only the first wrapper type mapped to the record's type is used. With no mapping at
            // all, the result is null.
            var uiObjectType = UIModel.GetUIModelTypeForBusinessObjectType(busObject).FirstOrDefault();
            if (uiObjectType != null)
            {
                var uiObject = (IUIObject)Factory.CreateInstance(uiObjectType, busObject);

                // The factory is set before SetContext and SetValidator, so OnAfterSetContext and
                // OnAfterSetValidator overrides on the child can already use it.
                uiObject.Factory = Factory;

                uiObject.SetContext(Context);
                uiObject.SetValidator(ValidationService);

                // Change notices only bubble up from children whose record is a domain object but
                // not an aggregate root. A child holding an aggregate root never marks this
                // wrapper dirty.
                if (!(busObject is IAggregateRoot) && busObject is IDomainObject)
                    BindUIPropertyChanged(uiObject);

                return uiObject;
            }

            return null;
        }

        protected internal TUIObj BuildUIObject<TBusObj, TUIObj>(TBusObj busObject)
            where TBusObj : class
            where TUIObj : class, IUIObject<TBusObj>
        {
            if (busObject == null)
                return null;

            var uiObject = Factory.CreateInstance<TUIObj>(busObject);

            uiObject.Factory = Factory;

            uiObject.SetContext(Context);
            uiObject.SetValidator(ValidationService);

            if (!(busObject is IAggregateRoot) && busObject is IDomainObject)
                BindUIPropertyChanged(uiObject);

            return uiObject;
        }

        protected TUIBusObjList BuildUIObject<TBusObj, TUIBusObjList>(IEnumerable<TBusObj> busObjectList)
            where TBusObj : class
            where TUIBusObjList : class, IUIObjectList
        {
            if (busObjectList == null)
                return null;

            var uiObject = Factory.CreateInstance<TUIBusObjList>(busObjectList);

            uiObject.SetContext(Context);

            uiObject.SetValidator(ValidationService);

            // This check runs on the element type TBusObj rather than on each record, so the whole
            // list is bound or not bound as one.
            if (!typeof(IAggregateRoot).IsAssignableFrom(typeof(TBusObj)) && typeof(IDomainObject).IsAssignableFrom(typeof(TBusObj)))
                uiObject.UIPropertyChanged += childObject_UIEntityPropertyChanged;

            return uiObject;
        }

        protected internal TUIEnt BuildUIObject<TServ, TBusObj, TUIEnt>(int? id)
            where TServ : class, IBusinessObjectService<TBusObj>
            where TBusObj : class, IAggregateRoot
            where TUIEnt : class, IUIEntity<TBusObj>
        {
            // Without an id or a context there is nothing to look up, so the result is null.
            if (!id.HasValue || Context == null)
                return null;

            // Try and get it from cache first
            if (Context.TryGetReferenceObject(id.Value, out TBusObj cachedBusinessData))
            {
                // A cache hit that holds null is not trusted. The code falls through to the
                // service, unlike the list overload below.
                if (cachedBusinessData != null)
                    return BuildUIObject<TBusObj, TUIEnt>(cachedBusinessData);
            }

            var serv = Context.CreateService<TServ>(false);

            // An id of 0 is never fetched from the service and gives null.
            if (serv != null && id.Value != 0)
            {
                var busData = serv.GetItemById(id.Value);

                if (busData != null)
                    return BuildUIObject<TBusObj, TUIEnt>(busData);
            }

            return null;
        }

        protected internal TUIObj BuildUIObject<TBusObj, TUIObj>()
            where TBusObj : class
            where TUIObj : class, IUIObject<TBusObj>
        {
            var uiObject = Factory.CreateInstance<TUIObj>();

            uiObject.Factory = Factory;

            uiObject.SetContext(Context);
            uiObject.SetValidator(ValidationService);

            return uiObject;
        }

        /// <summary>
        /// Builds a <see cref="ILookupKey"/> based UIEntity. This should <b>only</b> be called by subclasses that expose
        /// <see cref="ILookupKey"/> based UIEntities as properties.
        /// </summary>
        /// <typeparam name="TUIObjectType"></typeparam>
        /// <typeparam name="TBusObjType"></typeparam>
        /// <param name="id">The id of the lookup.</param>
        /// <returns>An instance of <typeparamref name="TUIObjectType"/> that represents the entity with <paramref name="id"/>.</returns>
        public TUIObjectType BuildLookup<TUIObjectType, TBusObjType>(int? id)
           where TUIObjectType : class, IUIObject<TBusObjType>
           where TBusObjType : class, Presentation.API.PresentationEntities.ILookupKey
        {
            // It's possible in some instances that a context won't be available to get the data.
            // Eg. the ImportToValnevik process uses its own implementations of context to do its processing.
            if (Context == null || !id.HasValue)
                return null;

            // Check the object cache.
            if (Context.TryGetLookupObject(id.Value, out TBusObjType cachedBusinessData))
                return BuildUIObject<TBusObjType, TUIObjectType>(cachedBusinessData);

            // Lookup the data.
            return ModelUtils.BuildLookup<TUIObjectType, TBusObjType>(this, id);
        }

        internal IPresentationLookupService LookupService()
        {
            // It's possible in some instances that a context won't be available to get the data.
            // Eg. the ImportToValnevik process uses its own implementations of context to do its processing.
            if (Context == null)
                return null;

            return Context.CreateService<IPresentationLookupService>(false);
        }


        protected TUIEntList BuildUIObject<TServ, TBusObj, TUIEntList>(IEnumerable<int> ids)
            where TServ : class, IBusinessObjectService<TBusObj>
            where TBusObj : class, IAggregateRoot
            where TUIEntList : class, IUIEntityList
        {
            if (ids == null || Context == null)
                return null;

            var serv = Context.CreateService<TServ>(false);

            if (serv != null)
            {
                IList<TBusObj> busData = new List<TBusObj>();

                // The result keeps the order of ids. Ids with no record are dropped, so the list
                // can be shorter than ids, and a repeated id gives a repeated entry.
                foreach (var id in ids)
                {
                    // Try and get it from cache first
                    if (Context.TryGetReferenceObject(id, out TBusObj cachedBusinessData))
                    {
                        // A cached null drops this id without calling the service. The continue
                        // skips the service lookup for any cache hit.
                        if (cachedBusinessData != null)
                            busData.Add(cachedBusinessData);

                        continue;
                    }

                    var singleBusData = serv.GetItemById(id);

                    if (singleBusData != null)
                        busData.Add(singleBusData);
                }

                return BuildUIObject<TBusObj, TUIEntList>(busData);
            }

            return null;
        }

        protected TUIFlatObj BuildUIObject<TUIFlatObj, TUIObj, TBusObj>(IEnumerable<TUIObj> uiObjectList)
            where TUIFlatObj : class, IUIObject
            where TUIObj : class, IUIObject<TBusObj>
            where TBusObj : class
        {
            if (uiObjectList == null)
                return null;

            // This uses the untyped CreateInstance, with the wrapper list passed as the
            // constructor argument.
            var uiObject = (TUIFlatObj)Factory.CreateInstance(typeof(TUIFlatObj), uiObjectList);

            uiObject.Factory = Factory;

            uiObject.SetContext(Context);

            uiObject.SetValidator(ValidationService);

            if (!typeof(IAggregateRoot).IsAssignableFrom(typeof(TBusObj)) && typeof(IDomainObject).IsAssignableFrom(typeof(TBusObj)))
                uiObject.UIPropertyChanged += childObject_UIEntityPropertyChanged;

            return uiObject;
        }

        #region UIObject Properties
        /// <summary>
        /// Indicates whether the UI Model has been updated according to the underlying UI Model (Facades) that it was created from.
        /// </summary>
        private bool _isDirty = true;

        #endregion

        #region Methods and Functions

        #region IUIPropertyChanged
        public event UIPropertyChangedEventHandler UIPropertyChanged;

        public virtual bool SuppressUIPropertyChanged { get; set; }
        #endregion

        #region IUIValidatable

        public IEnumerable<IUIValidationResult> ValidationResults(string propertyName)
        {
            return ValidationResults(new List<string> { propertyName });
        }

        public IEnumerable<IUIValidationResult> ValidationResults()
        {
            return ValidationResults(new List<string>());
        }

        public virtual IEnumerable<IUIValidationResult> ValidationResults(IEnumerable<string> propertyNames, bool shouldRunInBackground = true)
        {
            return null;
        }

        #endregion

        #region IUIObject

        /// <summary>
        /// This starts true, so a newly built wrapper counts as unsaved until ResetIsDirty is
        /// called.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            protected set { _isDirty = value; }
        }

        public virtual bool CanPerformSave
        {
            get { return true; }
        }

        public void ResetIsDirty()
        {
            IsDirty = false;
        }

        /// <summary>
        /// Handles change notices from bound children. It marks this wrapper dirty, translates the
        /// child's property name into this wrapper's property names, and passes the notices on.
        /// </summary>
        private void childObject_UIEntityPropertyChanged(object sender, UIPropertyChangedEventArgs e)
        {
            // Mark the entity as dirty so we know something has changed and it needs saving. This is generally done
            // by calling ResetIsDirty after an override Save() has been called.
            IsDirty = true;

            // The dirty flag is set before this check, so changes still count as unsaved while
            // notices are suppressed.
            if (SuppressUIPropertyChanged)
                return;

            // Determine the names that this property maps to on this UI Object.
            // ie. the property on the dependent object (e.e. AreaName) may map to a property with a different
            // name in this object (e.g. MyAreaName)
            IEnumerable<string> mappedPropertyNames = null;

            int? changedObjectKey = null;

            // Names are only mapped for senders that are wrappers. For any other sender,
            // mappedPropertyNames stays null and only the original notice is forwarded.
            if (e.ChangedObject is IUIObject uiObject)
            {
                changedObjectKey = uiObject.GetIdentity();

                // First find for UIModelProperties that are specific to this instance of the UIObj & domain entity
                mappedPropertyNames = UIModelProperty.GetUIModelPropertyNames(GetType(), e.ChangedObject.GetType(), e.PropertyName, changedObjectKey);

                // Then look for UIModelProperties that relate to any domain object of the same type.
                if (mappedPropertyNames == null || !mappedPropertyNames.Any())
                {
                    // The key is cleared so that the mapping summary below records that the
                    // type-wide mapping matched, not the one for this particular identity.
                    changedObjectKey = null;
                    mappedPropertyNames = UIModelProperty
                        .GetUIModelPropertyNames(GetType(), e.ChangedObject.GetType(), e.PropertyName, changedObjectKey);
                }
            }

            // An empty but non-null result still records a dirty-property summary.
            if (mappedPropertyNames != null)
            {
                var currentMappingSummary = new UIPropertyMappingSummary(e.PropertyName, e.ChangedObject.GetType(), changedObjectKey);

                SetDirtyProperty(currentMappingSummary);

                // Look for any secondary validation profiles
                // that may call for a change in this entity when a property in the related entity changes.
                foreach (var propertyName in mappedPropertyNames)
                {
                    var secondaryValidationMappings = UIModelProperty.GetSecondaryValidationPropertyNames(GetType(), propertyName);
                    if (secondaryValidationMappings != null)
                    {
                        secondaryValidationMappings.ForEach(SetDirtyProperty);
                    }
                }
            }

            // If somebody is interested in changes, tell them what they need to know.
            if (UIPropertyChanged == null)
                return;

            // Pass along the event - called this way to always keep the originating event sender intact.
            UIPropertyChanged(sender, e);

            // The original notice goes out first with its sender unchanged. This wrapper's own
            // mapped names follow it.
            if (mappedPropertyNames == null)
                return;

            // Fire for each property that's mapped
            foreach (var propertyName in mappedPropertyNames)
            {
                // Each mapped name is raised with this wrapper as sender, followed by the names
                // its secondary validation mappings resolve to.
                UIPropertyChanged(this, new UIPropertyChangedEventArgs(this, propertyName));

                // And again, if we have any secondary validation mappings.
                var secondaryValidationMappings = UIModelProperty.GetSecondaryValidationPropertyNames(GetType(), propertyName);
                if (secondaryValidationMappings != null)
                {
                    foreach (var mapping in secondaryValidationMappings)
                    {
                        UIModelProperty
                            .GetUIModelPropertyNames(GetType(), mapping.MappedType, mapping.PropertyName, mapping.MappedKey)
                            .ForEach(x => UIPropertyChanged.Invoke(this, new UIPropertyChangedEventArgs(this, x)));
                    }
                }
            }
        }

        /// <summary>
        /// Invokes the <see cref="UIPropertyChanged"/> event for this instance of a <see cref="IUIObject"/>.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected virtual void InvokeUIPropertyChanged(string propertyName)
        {
            // Mark the entity as dirty so we know something has changed and it needs saving. This is generally done
            // by calling ResetIsDirty after an override Save() has been called.
            IsDirty = true;

            // IsDirty is already set, so a change with no listeners still counts as unsaved.
            if (UIPropertyChanged == null)
                return;

            if (SuppressUIPropertyChanged)
                return;

            UIPropertyChanged(this, new UIPropertyChangedEventArgs(this, propertyName));

            // Look for any secondary validation profiles
            // that may call for a change in this entity when a property in the related entity changes.
            var secondaryValidationMappings = UIModelProperty.GetSecondaryValidationPropertyNames(GetType(), propertyName);
            if (secondaryValidationMappings != null)
            {
                foreach (var mapping in secondaryValidationMappings)
                {
                    var mappingPropertyName = UIModelProperty.GetUIModelPropertyNames(GetType(), mapping.MappedType, mapping.PropertyName, mapping.MappedKey);

                    if (UIPropertyChanged != null)
                    {
                        // Notices for secondary mappings pass true as the extra argument, which
                        // tells them apart from the direct notice raised above.
                        mappingPropertyName.ForEach(x => UIPropertyChanged.Invoke(this, new UIPropertyChangedEventArgs(this, x, true)));
                    }
                }
            }

        }

        /// <summary>
        /// Called once per mapping that a child change touches. The base version does nothing.
        /// </summary>
        protected virtual void SetDirtyProperty(UIPropertyMappingSummary mapping)
        {
        }

        /// <summary>
        /// Should return the ID of the object instance OR NULL
        /// </summary>
        /// <remarks>
        /// Used for fetching UIModelProperties which can live on each subtype instance.
        /// <see cref="UIModelProperty.GetUIModelPropertyNames(Type,Type,string,int?)"/>
        /// </remarks>
        public virtual int? GetIdentity()
        {
            // Null means the wrapper has no identity. Equals then treats it as equal only to the
            // same reference.
            return null;
        }

        #region Operator overrides
        // Copied from Entity:

        /// <summary>
        /// Determines if <paramref name="obj1" /> is of the same type and refers to the same object as <paramref
        /// name="obj2" />.
        /// </summary>
        /// <param name="obj1">The first obj.</param>
        /// <param name="obj2">The second obj.</param>
        /// <returns>true if the arguments are equal, false if not.</returns>
        public static bool operator ==(UIObject obj1, UIObject obj2)
        {
            // The casts to object keep this from calling itself. Two nulls are equal, and one null
            // is never equal to a non-null wrapper.
            return (object)obj1 != null ? obj1.Equals(obj2) : (object)obj2 == null;
        }

        /// <summary>
        /// Determines if <paramref name="obj1" /> is not of the same type and refers to a different object than <paramref
        /// name="obj2" />.
        /// </summary>
        /// <param name="obj1">The first obj.</param>
        /// <param name="obj2">The second obj.</param>
        /// <returns>true if the arguments are not equal, false if they are.</returns>
        public static bool operator !=(UIObject obj1, UIObject obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Determines whether this <see cref="VALNEVIK.Huxley.UI.Model.Facades.Base.UIObject" /> is of the same type and refers to the same
        /// object as the specified object.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>
        /// true if the specified <see cref="System.Object" /> is equal to the current <see
        /// cref="VALNEVIK.Huxley.UI.Model.Facades.Base.UIObject" />; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if ((object)this == obj)
            {
                return true;
            }

            // The runtime types must match exactly, so a subclass wrapper is never equal to a base
            // wrapper with the same identity.
            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            var uiObj = obj as IUIObject;

            if (uiObj != null)
            {
                var thisId = this.GetIdentity();

                // If either side has no identity, the two are unequal, even when both lack one.
                if (!thisId.HasValue)
                    return false;

                var otherId = uiObj.GetIdentity();

                if (!otherId.HasValue)
                    return false;

                return thisId.Equals(uiObj.GetIdentity());
            }

            return false;
        }

        /// <summary>
        /// Returns a hash code based on the runtime type and identity, or the default hash code when there is no identity.
        /// </summary>
        public override int GetHashCode()
        {
            // Without an identity this keeps the hash code of the reference.
            var id = GetIdentity();
            return id.HasValue ? GetType().GetHashCode() ^ id.Value.GetHashCode() : base.GetHashCode();
        }
        #endregion
        #endregion

        #region IUIObject Methods
        public virtual void Cleanup()
        {
            // After this, Context is null. The id-based and lookup builders then return null, and
            // any listeners still attached are dropped.
            UnbindUIPropertyChanged(this);
            HasCleanupFired = true;
            PropertyChanged = null;
            UIPropertyChanged = null;

            _context = null;
            _validationService = null;
        }

        public bool HasCleanupFired { get; private set; }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Provides the name of the propoerty on this instance that has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Helper method that allows us to centralise all PropertyNotificationChanged calls into this
        /// method so we can catch / debug / manipulation as needed.
        /// </summary>
        /// <param name="propertyName">Property that has changed</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so it cannot become null between the check
            // and the calls below.
            var propertychanged = PropertyChanged;

            if (propertychanged == null)
                return;

            // Find all properties that are dependent upon this property changing as a result
            var dependants = DependantsList[GetType()].Value;
            // Setup an initial list of properties that we need to notify of chagnes for
            var dependentProperties = new List<string> { propertyName };

            // Flatten out the dependant properties. This list is a closure that updates as we recursively
            // seek properties that are dependant upon the property changing.
            FlattenDependantProperties(propertyName, dependants, dependentProperties);

            // Notify all changed properties
            foreach (var dependentProperty in dependentProperties)
            {
                propertychanged(this, new PropertyChangedEventArgs(dependentProperty));
            }
        }

        /// <summary>
        /// Recursive helper function that recursively finds all of the changed properties when a particular property changes.
        /// </summary>
        /// <remarks>
        /// Given a tier of dependencies
        ///     Total = Invoice.Total
        ///     Status = Total
        ///     StatusDescription = Status
        /// these tiers cascade out when properties are changed.
        /// 
        /// e.g. We need to notify that:
        ///     INVOICE.TOTAL has changed
        ///     THIS.TOTAL has now also changed
        ///     THIS.STATUS has now also changed
        ///     THIS.STATUSDESCRIPTION has now also changed
        /// </remarks>
        /// <param name="propertyName">The name of the property being notified as changed</param>
        /// <param name="dependants">THe DependantsList collection</param>
        /// <param name="dependentProperties">The collection of properties to notify are changed. this list closures and is updated as we descend
        /// recursively down each properties dependencies</param>
        private static void FlattenDependantProperties(string propertyName, Dependants dependants, List<string> dependentProperties)
        {
            foreach (var dependant in dependants.GetDependants(propertyName))
            {
                // Names already in the list are skipped. This stops cycles such as A depends on B
                // and B on A, and prevents duplicate notices. For the chain in the remarks,
                // starting from Total, the list ends up as Total, Status, StatusDescription, in
                // depth-first order.
                if (dependentProperties.Contains(dependant))
                    continue;

                dependentProperties.Add(dependant);

                FlattenDependantProperties(dependant, dependants, dependentProperties);
            }
        }

        #endregion

        #region Static Constructors

        /// <summary>
        /// The initialisation for each Dependent related property. 
        /// Scans the code for passed in types to see if they have 
        /// dependencies to work off.
        /// </summary>
        static UIObject()
        {
            // This runs once per application domain. It scans this assembly plus the ones
            // Dependants loads, and builds the dependency lookup that OnPropertyChanged uses for
            // every wrapper type.
            var type = typeof(UIObject);
            var uiAssemblies = new List<Assembly> { type.Assembly };

            uiAssemblies.AddRange(Dependants.LoadDependantAssemblies());

            DependantsList = Dependants.GetDependantsLookup(type, uiAssemblies);
        }

        #region Statics
        /// <summary>
        /// Dependents dictionary that provides lookups for dependents properties on UI model objects.
        /// </summary>
        private static readonly IDictionary<Type, Lazy<Dependants>> DependantsList;

        #endregion

        #endregion

        #endregion
    }
}
