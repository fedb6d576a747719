/*
 * Holds the selection criteria for a payroll print choice: a card, a set of identifier letters,
 * three custom-list values and whether inactive employees are included. Each setter stores a new
 * value only when it differs from the stored one, then calls InvokeUIPropertyChanged with the
 * property name. Clone builds a new filter from another one. UpdateFilter copies another filter
 * into this one in place, with SuppressUIPropertyChanged set for most of the fields. Validation
 * comes from rule descriptors added in ExtendUIRules, plus a Card result added in
 * ExtendUIValidationResults that depends on IsSelectedCard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.CustomLists;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIPrintSuperChoiceFilter : UIObject<IUIPrintSuperChoiceFilter>, IUIPrintSuperChoiceFilter
    {
        /// <summary>
        /// Starts as an empty string rather than null, and the Identifiers setter always stores it
        /// in normalized form.
        /// </summary>
        private string _identifiers = string.Empty;
        private bool _includeInactiveEmployees;
        private UICustomListValue _customList1Value;
        private UICustomListValue _customList2Value;
        private UICustomListValue _customList3Value;
        /// <summary>
        /// Card id to fall back on while no Card object is set; see CardId.
        /// </summary>
        private int? _initialCardId;
        private UICard _card;

        /// <summary>
        /// When true and Card is null, validation reports the card as required.
        /// </summary>
        public bool IsSelectedCard { get; set; }

        public bool IncludeInactiveEmployees
        {
            get { return _includeInactiveEmployees; }
            set
            {
                if (_includeInactiveEmployees != value)
                {
                    _includeInactiveEmployees = value;
                    InvokeUIPropertyChanged("IncludeInactiveEmployees");
                }
            }
        }

        /// <summary>
        /// Returns null for a null source. Otherwise it assigns the card, identifiers, three
        /// custom-list values and initial card id. IncludeInactiveEmployees and IsSelectedCard keep
        /// their defaults in the new filter.
        /// </summary>
        public static UIPrintSuperChoiceFilter Clone(UIPrintSuperChoiceFilter filter)
        {
            if (filter == null)
            {
                return null;
            }

            return new UIPrintSuperChoiceFilter
            {
                Card = filter.Card,
                Identifiers = filter.Identifiers,
                CustomList1Value = filter.CustomList1Value,
                CustomList2Value = filter.CustomList2Value,
                CustomList3Value = filter.CustomList3Value,
                InitialCardId = filter.InitialCardId
            };
        }

        public virtual void UpdateFilter(UIPrintSuperChoiceFilter filter)
        {
            if (filter == null)
            {
                return;
            }

            // InitialCardId and Card are assigned before SuppressUIPropertyChanged is switched on.
            InitialCardId = filter.InitialCardId;
            Card = filter.Card;

            // The remaining fields are copied with SuppressUIPropertyChanged set to true, and the
            // flag is cleared afterwards.
            SuppressUIPropertyChanged = true;
            Identifiers = filter.Identifiers;
            CustomList1Value = filter.CustomList1Value;
            CustomList2Value = filter.CustomList2Value;
            CustomList3Value = filter.CustomList3Value;
            IncludeInactiveEmployees = filter.IncludeInactiveEmployees;
            SuppressUIPropertyChanged = false;
        }

        public string Identifiers
        {
            get { return _identifiers; }
            set
            {
                // Compares the raw input with the stored normalized string. Input "ba" therefore
                // differs from a stored "AB" and goes through normalization again, producing the
                // same "AB".
                if (value == _identifiers)
                {
                    return;
                }

                // Upper-cases the input, keeps the first occurrence of each character and sorts by
                // char value. For example, "caBa" becomes "CABA", then C, A, B, which is stored as
                // "ABC".
                var sortedFilterIdList = new List<char>();
                string filterTrimmedAndUppered = value.ToUpper();
                foreach (var c in filterTrimmedAndUppered)
                {
                    if (!sortedFilterIdList.Contains(c))
                    {
                        sortedFilterIdList.Add(c);
                    }
                }

                sortedFilterIdList.Sort();

                _identifiers = new string(sortedFilterIdList.ToArray());
                InvokeUIPropertyChanged("Identifiers");
            }
        }

        public UICustomListValue CustomList1Value
        {
            get { return _customList1Value; }
            set
            {
                if (value == _customList1Value)
                {
                    return;
                }

                _customList1Value = value;
                InvokeUIPropertyChanged("CustomList1Value");
            }
        }

        public UICustomListValue CustomList2Value
        {
            get { return _customList2Value; }
            set
            {
                if (value == _customList2Value)
                {
                    return;
                }

                _customList2Value = value;
                InvokeUIPropertyChanged("CustomList2Value");
            }
        }

        public UICustomListValue CustomList3Value
        {
            get { return _customList3Value; }
            set
            {
                if (value == _customList3Value)
                {
                    return;
                }

                _customList3Value = value;
                InvokeUIPropertyChanged("CustomList3Value");
            }
        }

        public int? InitialCardId
        {
            get { return _initialCardId; }
            set
            {
                if (value == _initialCardId)
                {
                    return;
                }

                _initialCardId = value;
                InvokeUIPropertyChanged("InitialCardId");
            }
        }

        /// <summary>
        /// Uses the Id of the assigned Card, or InitialCardId when Card is null, so a card id is
        /// available before a UICard is set.
        /// </summary>
        public int? CardId
        {
            get
            {
                if (Card != null)
                {
                    return Card.Id;
                }

                return InitialCardId;
            }
        }

        public UICard Card
        {
            get { return _card; }
            set
            {
                if (value == _card)
                {
                    return;
                }

                _card = value;
                InvokeUIPropertyChanged("Card");
            }
        }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var descriptors = base.ExtendUIRules(uiRules);
            var extendedRules = new List<IUIBusinessRuleDescriptor>();
            // A null result from the base is treated as no rules.
            if (descriptors != null)
            {
                extendedRules.AddRange(descriptors);
            }

            // Identifiers is checked against the regular expression given as the single rule
            // parameter.
            extendedRules.Add(
                new UIBusinessRuleDescriptor(
                    GetType(),
                    "Identifiers",
                    "CommonBusinessRules.RegularExpressionMatch",
                    "CommonBusinessRules.RegularExpressionMatch",
                    new List<RuleParameter>
                    {
                        new RuleParameter
                        {
                            Name = string.Empty,
                            Value = "[a-zA-Z]{0,26}" //max 26 characters
                         } 
                    }));

            // Card gets a required-foreign-key rule whose only parameter is
            // default(RuleParameter).
            extendedRules.Add(new UIBusinessRuleDescriptor(
                         GetType(),
                         "Card",
                         "CommonBusinessRules.ForeignKeyRequired",
                         "CommonBusinessRules.ForeignKeyRequired",
                         new List<RuleParameter> { default(RuleParameter) }));

            extendedRules.Add(new UIBusinessRuleDescriptor(
                         GetType(),
                         "PrintNCopiesOfEach",
                         "CommonRules.ShortNotZero",
                         "CommonBusinessRules.ShortNotZero",
                         new List<RuleParameter>()));

            // Requires upper case on Identifiers, which the setter already applies to any assigned
            // value.
            extendedRules.Add(
                new UIBusinessRuleDescriptor(
                    GetType(),
                    "Identifiers",
                    "CommonBusinessRules.UpperCaseRequired",
                    "CommonBusinessRules.UpperCaseRequired",
                    new List<RuleParameter>()));

            return extendedRules;
        }

        /// <summary>
        /// Always adds exactly one Card result after the base results. It is an error with
        /// SelectedForeignKeyRequired when IsSelectedCard is true and Card is null; otherwise it
        /// carries UIValidationCode.None.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var extendedResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));
            if (Card == null && IsSelectedCard)
            {
                extendedResults.Add(new UIValidationResult(this, "Card", Severity.Error, UIValidationCode.SelectedForeignKeyRequired));
            }
            else
            {
                extendedResults.Add(new UIValidationResult(this, "Card", Severity.Error, UIValidationCode.None));
            }

            return extendedResults;
        }
    }
}
