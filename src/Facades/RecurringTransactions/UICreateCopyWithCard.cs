/*
 * Extends the create-copy facade with a UI template facade and a card lookup. When the template is
 * injected, it is type-checked by the base and then wrapped in TUITemplate with its changes bound.
 * Choosing a Card writes the card id into that facade, which runs the template's SetCardId side
 * effects. Validation and rules add the template service on top of the schedule handling from the
 * base.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions {
    public class UICreateCopyWithCard<TITemplate, TITemplateService, TUITemplate> : UICreateCopyBase<TITemplate, TITemplateService>,
                                                                                     IUICreateCopyWithCard
        where TITemplate : class, IAggregateRoot
        where TITemplateService : class, IBusinessObjectService<TITemplate>
        where TUITemplate : UITemplate<TITemplate, TITemplateService> {
        /// <summary>
        /// The service is requested from the context on every access, and it must also implement
        /// IValidator for the casts below to work.
        /// </summary>
        private TITemplateService TemplateService {
            get { return ((IServiceCreator) Context).CreateService<TITemplateService>(); }
        }

        private UICardLookup _card;

        public TUITemplate UITemplate { get; private set; }

        [BusinessEntityPropertyMapping(typeof(IUITemplate), "CardId")]
        public UICardLookup Card {
            get
            {
                return _card;
            }
            set {
                // Skips redundant writes: if the current card and the new card both have Id 5 and
                // the template already holds 5, nothing changes and SetCardId side effects such as
                // the address lookup do not run again. If the template holds 7, the code continues
                // and writes 5. Every path reads or writes UITemplate, so the template must be
                // injected before Card is set.
                if (_card != null && value != null && _card.Id == value.Id && UITemplate.CardId == value.Id)
                    return;
                _card = value;
                // A null card clears CardId only when it has a value, which avoids calling
                // SetCardId when nothing would change.
                if (value != null)
                    UITemplate.CardId = value.Id;
                else if (UITemplate.CardId.HasValue)
                    UITemplate.CardId = null;
            }
        }

        /// <summary>
        /// Returns the object wrapped by UITemplate instead of the base field. The two are the same
        /// object after injection, but this version throws if no template has been injected.
        /// </summary>
        public override IAggregateRoot GetTemplateBusinessObject() {
            return UITemplate.BusinessObject;
        }

        private TUITemplate GetNewUITemplate(TITemplate template) {
            var entity = BuildUIObject<TITemplate, TUITemplate>(template);
            BindUIPropertyChanged(entity);
            return entity;
        }

        /// <summary>
        /// The base call validates the type and throws before the wrapper is built, so `template as
        /// TITemplate` is never null here.
        /// </summary>
        public override void InjectTemplateBusinessObject(IAggregateRoot template) {
            base.InjectTemplateBusinessObject(template);
            UITemplate = GetNewUITemplate(template as TITemplate);
        }

        public override object GetObjectByMapping(UIPropertyMappingSummary mapping) {
            // Resolves the IUITemplate mapping on Card, as well as direct TUITemplate mappings, to
            // the template facade.
            if (mapping.MappedType == typeof(IUITemplate) || mapping.MappedType == typeof(TUITemplate))
                return UITemplate;
            return base.GetObjectByMapping(mapping);
        }

        protected override IEnumerable<IValidationResult> GetValidationResults(
            object businessObject,
            IEnumerable<string> propertyNames,
            bool shouldRunInBackground = true) {
            // Sets the template validator only for template objects. The base call then handles
            // schedule objects and clears the validator.
            if (businessObject is TITemplate)
                SetValidator((IValidator) TemplateService);
            var results = base.GetValidationResults(businessObject, propertyNames, shouldRunInBackground);
            SetValidator(null);

            return results;
        }

        protected override IEnumerable<IUIBusinessRuleDescriptor> GetRules(Type uiObjectType) {
            var rules = new List<IUIBusinessRuleDescriptor>();
            var baseRules = base.GetRules(uiObjectType);
            if (baseRules != null)
                rules.AddRange(baseRules);
            // Adds the template service's rules for TITemplate, retargeted from TUITemplate onto
            // this facade, to the base and schedule rules.
            rules.AddRange(
                GetValidationRulesFromUnderlyingObject(
                    (IValidator) TemplateService,
                    typeof(TITemplate),
                    typeof(TUITemplate),
                    typeof(TUITemplate)
                )
            );
            return rules;
        }
    }
}
