/*
 * Facade model for creating a copy from a recurring-transaction template. It holds three injected
 * business objects: the template, the create-from-template action, and a schedule. The schedule is
 * wrapped in either a periodic or a sub-periodic UI facade whose property changes are bound to
 * this object. Name, GetScheduleBusinessObject and ScheduleType all depend on which schedule
 * facade exists, so a schedule must be injected before they are used. Validation switches the
 * validator to the matching schedule service for each call and then resets it. The schedule
 * service's rules are retargeted so that they apply to this facade's own properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UICreateCopyBase<TITemplate, TITemplateService> : UIObject<IUICreateCopyBase>,
                                                                   IUICreateCopyBase
        where TITemplate : class, IAggregateRoot
        where TITemplateService : class, IBusinessObjectService<TITemplate> {
        /// <summary>
        /// Template stored by InjectTemplateBusinessObject; it is guaranteed to be a TITemplate.
        /// </summary>
        private IAggregateRoot _template;
        /// <summary>
        /// Action stored as given by InjectActionBusinessObject; no checks are made on it.
        /// </summary>
        private ICreateFromTemplateAction _action;

        public UIPeriodicSchedule UIPeriodicSchedule { get; private set; }

        public UISubPeriodicSchedule UISubPeriodicSchedule { get; private set; }

        /// <summary>
        /// Asks the context for the service on every access. Context must implement
        /// IServiceCreator, otherwise the cast throws.
        /// </summary>
        private IPeriodicScheduleService PeriodicScheduleService {
            get { return ((IServiceCreator) Context).CreateService<IPeriodicScheduleService>(); }
        }

        /// <summary>
        ///     Creates a new UI Object from the business object supplied.
        ///     It then binds the property changed, so that changes can be
        ///     tracked and validated as they are made.
        /// </summary>
        /// <param name="schedule">The UIEntity's Business Object.</param>
        /// <returns></returns>
        private UIPeriodicSchedule GetNewUIPeriodicSchedule(IPeriodicSchedule schedule) {
            var entity = BuildUIObject<IPeriodicSchedule, UIPeriodicSchedule>(schedule);
            BindUIPropertyChanged(entity);
            return entity;
        }

        private UISubPeriodicSchedule GetNewUISubPeriodicSchedule(ISubPeriodicSchedule schedule) {
            var entity = BuildUIObject<ISubPeriodicSchedule, UISubPeriodicSchedule>(schedule);
            BindUIPropertyChanged(entity);
            return entity;
        }

        [BusinessEntityPropertyMapping(typeof(UIPeriodicSchedule), "Name")]
        [BusinessEntityPropertyMapping(typeof(UISubPeriodicSchedule), "Name")]
        public string Name {
            get {
                if (ScheduleType == ScheduleType.PeriodicSchedule)
                    return UIPeriodicSchedule.Name;
                return ScheduleType == ScheduleType.SubPeriodicSchedule ? UISubPeriodicSchedule.Name : string.Empty;
            }
            set {
                if (ScheduleType == ScheduleType.PeriodicSchedule)
                    UIPeriodicSchedule.Name = value;
                if (ScheduleType == ScheduleType.SubPeriodicSchedule)
                    UISubPeriodicSchedule.Name = value;
            }
        }

        /// <summary>
        /// The sub-periodic branch is taken whenever no periodic facade exists. If no schedule has
        /// been injected at all, that branch dereferences a null facade.
        /// </summary>
        public virtual IPeriodicSchedule GetScheduleBusinessObject() {
            return ScheduleType == ScheduleType.PeriodicSchedule
                       ? UIPeriodicSchedule.BusinessObject
                       : (IPeriodicSchedule) UISubPeriodicSchedule.BusinessObject;
        }

        public virtual ICreateFromTemplateAction GetActionBusinessObject() {
            return _action;
        }

        public virtual IAggregateRoot GetTemplateBusinessObject() {
            return _template;
        }

        /// <summary>
        /// A sub-periodic schedule gets the sub facade and any other schedule gets the periodic
        /// facade. Injecting one kind does not clear a facade of the other kind that already
        /// exists.
        /// </summary>
        public void InjectScheduleBusinessObject(IPeriodicSchedule schedule) {
            if (schedule is ISubPeriodicSchedule)
                UISubPeriodicSchedule = GetNewUISubPeriodicSchedule(schedule as ISubPeriodicSchedule);
            else
                UIPeriodicSchedule = GetNewUIPeriodicSchedule(schedule);
        }

        public void InjectActionBusinessObject(ICreateFromTemplateAction action) {
            _action = action;
        }

        /// <summary>
        /// A null template also fails the type test, so null throws ArgumentException as well.
        /// </summary>
        public virtual void InjectTemplateBusinessObject(IAggregateRoot template) {
            if (!(template is TITemplate))
                throw new ArgumentException("template type is incorrect");
            _template = template;
        }

        /// <summary>
        ///     This property tells us if the Schedule is Normal or Sub.
        /// </summary>
        public ScheduleType ScheduleType {
            // Only checks whether the periodic facade is set. If both facades have been injected,
            // the result is PeriodicSchedule, and if neither has, it is SubPeriodicSchedule.
            get {
                return UIPeriodicSchedule != null ? ScheduleType.PeriodicSchedule : ScheduleType.SubPeriodicSchedule;
            }
        }

        /// <summary>
        ///     Detects the type of property on this object and returns the child object mapped to it.
        /// </summary>
        /// <param name="mapping">The type of the property.</param>
        /// <returns>An Object of the same type.</returns>
        public override object GetObjectByMapping(UIPropertyMappingSummary mapping) {
            // Routes mapped properties such as Name to the schedule facade they belong to. Any
            // other mapped type goes to the base lookup.
            if (mapping.MappedType == typeof(UIPeriodicSchedule))
                return UIPeriodicSchedule;
            return mapping.MappedType == typeof(UISubPeriodicSchedule) ? UISubPeriodicSchedule : base.GetObjectByMapping(mapping);
        }

        protected override IEnumerable<IValidationResult> GetValidationResults(
            object businessObject,
            IEnumerable<string> propertyNames,
            bool shouldRunInBackground = true) {
            // The sub-periodic type is tested first, so an object that is both gets the
            // sub-schedule service. Objects of any other type leave the validator unchanged for
            // the base call.
            if (businessObject is ISubPeriodicSchedule)
                SetValidator(((IServiceCreator) Context).CreateService<ISubPeriodicScheduleService>());
            else if (businessObject is IPeriodicSchedule)
                SetValidator(((IServiceCreator) Context).CreateService<IPeriodicScheduleService>());
            var results = base.GetValidationResults(businessObject, propertyNames, shouldRunInBackground);
            // Clearing the validator afterwards stops a later validation of a different object
            // from reusing this service.
            SetValidator(null);

            return results;
        }

        /// <summary>
        /// Adds only rules from IPeriodicSchedule through the periodic schedule service. No rules
        /// from the sub-schedule service are added here.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType) {
            var rules = new List<IUIBusinessRuleDescriptor>();
            var baseRules = base.GetRules(uiObjectType);
            if (baseRules != null)
                rules.AddRange(baseRules);
            rules.AddRange(GetValidationRulesFromUnderlyingObject(
                PeriodicScheduleService,
                typeof(IPeriodicSchedule),
                typeof(UIPeriodicSchedule),
                typeof(UIPeriodicSchedule)));
            return rules;
        }

        protected IEnumerable<IUIBusinessRuleDescriptor> GetValidationRulesFromUnderlyingObject(
            IValidator service,
            Type underlyingBusinessObjectInterface,
            Type underlyingObject,
            Type propertyMappedToType) {
            // Gets the business rules for the interface, converts them to UI rules for the UI
            // type, and then re-targets them onto this facade's runtime type, so derived classes
            // receive rules under their own type.
            var businessRules = service.GetValidationRules(underlyingBusinessObjectInterface);
            var uiRules = UIRuleConversion.ConvertBusRulesToUIRules(underlyingObject, businessRules);
            return ConvertUIRulesToNewType(underlyingObject, GetType(), uiRules, propertyMappedToType);
        }

        protected static IEnumerable<IUIBusinessRuleDescriptor> ConvertUIRulesToNewType(
            Type oldUIType,
            Type newUIType,
            IEnumerable<IUIBusinessRuleDescriptor> rules,
            Type propertyMappedToType) {
            IList<IUIBusinessRuleDescriptor> newRules = new List<IUIBusinessRuleDescriptor>();
            // A null or empty rule set returns an empty list, not null.
            if (rules == null || rules.Count() == 0)
                return newRules;
            // Rules for any UI type other than oldUIType are dropped.
            var oldRules = rules.Where(x => x.ObjectType == oldUIType);
            if (oldRules != null && oldRules.Count() > 0) {
                foreach (var oldRule in oldRules) {
                    // Looks up the facade properties that match the old rule's property name. If
                    // there are none, the rule is dropped; if there are two, the rule yields two
                    // descriptors that wrap the same old rule.
                    var propertyNames = UIModelProperty.GetUIModelPropertyNames(
                        newUIType,
                        propertyMappedToType,
                        oldRule.PropertyName
                    );
                    foreach (var propertyName in propertyNames)
                        newRules.Add(new UIBusinessRuleDescriptor(newUIType, propertyName, oldRule));
                }
            }
            return newRules;
        }
    }
}
