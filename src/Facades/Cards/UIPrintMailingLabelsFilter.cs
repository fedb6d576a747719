/*
 * Extends the personalised-letters card filter with a label count and a label template for
 * printing mailing labels. Each of these two properties raises a UI property-change notification
 * only when its value really changes. ExtendUIRules adds range rules for the count to whatever
 * rules the base filter returns. ClearAdvancedSearchFilterDetails resets the count to 1. Clone
 * builds a new instance from an existing filter, and UpdateFilter copies a filter's values into
 * this one.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    using API.Base;
    using VALNEVIK.Huxley.API.Core.Validation;
    using Framework.BusinessRules;
    using Interfaces;
    using Presentation.Services.CardLibrary;
    using Reporting;
    using RF.API.Documents;
    using RF.API.FormTemplates;
    using System.Collections.Generic;
    using Framework.BusinessObjectProviders;

    /// <summary>
    /// Filter for print mailing labels.
    /// </summary>
    public class UIPrintMailingLabelsFilter : UICreatePersonalisedLettersFilter
    {
        /// <summary>
        /// Holds 0 until ClearAdvancedSearchFilterDetails, Clone or a setter assigns it.
        /// </summary>
        private int _printNumber;
        private UIFormTemplateDefinition _formTemplateDefinition;

        /// <summary>
        /// Gets or sets number of mailing labels to print
        /// </summary>
        public int PrintNumber
        {
            get { return _printNumber; }
            set
            {
                // Assigning the value already held raises no notification.
                if (_printNumber != value)
                {
                    _printNumber = value;
                    InvokeUIPropertyChanged(nameof(PrintNumber));
                }
            }
        }

        /// <summary>
        /// Gets or sets mailing label template
        /// </summary>
        public UIFormTemplateDefinition FormTemplateDefinition
        {
            get { return _formTemplateDefinition; }
            set
            {
                if (_formTemplateDefinition != value)
                {
                    _formTemplateDefinition = value;
                    InvokeUIPropertyChanged(nameof(FormTemplateDefinition));
                }
            }
        }

        /// <summary>
        /// Extends the ui rules.
        /// </summary>
        /// <param name="uiRules">The ui rules.</param>
        /// <returns></returns>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // The base rules are fetched first so the count rules are appended rather than
            // replacing them. If the base returns null, the list ends up holding only the rules
            // added below.
            uiRules = base.ExtendUIRules(uiRules);
            var rules = new List<IUIBusinessRuleDescriptor>();
            if (uiRules != null)
            {
                rules = new List<IUIBusinessRuleDescriptor>(uiRules);
            }

            // With the maximum and minimum rules that follow, this limits the count to 1 through
            // 99. For example, 0 breaks this rule and the minimum rule, 100 breaks the maximum
            // rule, and 50 passes all three.
            IUIBusinessRuleDescriptor printNumberRequired = new UIBusinessRuleDescriptor(typeof(UIPrintMailingLabelsFilter),
                nameof(PrintNumber), "CommonRules.IntegerNotZero",
                "CommonBusinessRules.IntegerNotZero", new List<RuleParameter>());
            rules.Add(printNumberRequired);

            // The limit is passed as the string "99" in an unnamed parameter.
            IUIBusinessRuleDescriptor printNumberMaxValue = new UIBusinessRuleDescriptor(typeof(UIPrintMailingLabelsFilter),
                nameof(PrintNumber), "CommonBusinessRules.IntegerMaxValue", "CommonBusinessRules.IntegerMaxValue",
                new List<RuleParameter>() { new RuleParameter { Name = "", Value = "99" } });
            rules.Add(printNumberMaxValue);

            IUIBusinessRuleDescriptor printNumberMinValue = new UIBusinessRuleDescriptor(typeof(UIPrintMailingLabelsFilter),
                nameof(PrintNumber), "CommonBusinessRules.IntegerMinValue", "CommonBusinessRules.IntegerMinValue",
                new List<RuleParameter>() { new RuleParameter { Name = "", Value = "1" } });
            rules.Add(printNumberMinValue);

            IUIBusinessRuleDescriptor printNumberNonZero = new UIBusinessRuleDescriptor(typeof(UIPrintMailingLabelsFilter),
                                                                                                nameof(PrintNumber), "CommonBusinessRules.IntegerNotNegative",
                                                                                                                                        "CommonBusinessRules.IntegerNotNegative",
                                                                                                                                            new List<RuleParameter>() { new RuleParameter { } });
            rules.Add(printNumberNonZero);

            // The combined list has the base rules first, then the count rules in the order they
            // were added.
            return rules;
        }

        /// <summary>
        /// Clears the advanced search filter details
        /// </summary>
        public override void ClearAdvancedSearchFilterDetails()
        {
            // The base resets the shared search criteria first. The count then goes to 1, the
            // lowest value the minimum rule accepts.
            base.ClearAdvancedSearchFilterDetails();
            PrintNumber = 1;
        }

        /// <summary>
        /// Clones an existing UIPrintMailingLabels
        /// </summary>
        /// <param name="filter"></param>
        /// <returns>cloned object</returns>
        public static UIPrintMailingLabelsFilter Clone(UIPrintMailingLabelsFilter filter)
        {
            // A null source gives null back instead of throwing.
            if (filter == null) return null;

            // Every value is assigned through its property setter. Any reference-typed value, such
            // as the template, is shared with the source and not copied.
            return new UIPrintMailingLabelsFilter()
            {
                CardType = filter.CardType,
                Card = filter.Card,
                Postcode = filter.Postcode,
                LastContactBefore = filter.LastContactBefore,
                RecontactOnOrBefore = filter.RecontactOnOrBefore,
                Identifiers = filter.Identifiers,
                CustomList1Value = filter.CustomList1Value,
                CustomList2Value = filter.CustomList2Value,
                CustomList3Value = filter.CustomList3Value,
                PrintNumber = filter.PrintNumber,
                FormTemplateDefinition = filter.FormTemplateDefinition
            };
        }

        /// <summary>
        /// Replaces all values of this UIPrintMailLabel with the supplied object
        /// WARNING: does NOT check for or handle null properties
        /// </summary>
        /// <param name="filter">Object to replace this object's values with</param>
        public virtual void UpdateFilter(UIPrintMailingLabelsFilter filter)
        {
            // A null argument leaves this filter unchanged.
            if (filter == null) return;
            // The base copies the shared criteria before the two label settings are copied.
            base.UpdateFilter(filter);
            PrintNumber = filter.PrintNumber;
            FormTemplateDefinition = filter.FormTemplateDefinition;
            // This raises the count notification even when the setter above found no change, so
            // listeners hear about the count after every update.
            InvokeUIPropertyChanged(nameof(PrintNumber));
        }
    }
}
