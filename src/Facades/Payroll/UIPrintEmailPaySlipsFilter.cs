/*
 * Holds the settings for printing or emailing pay slips and checks them: how many copies of each,
 * whether to select unprinted slips only, a payment date range, a cheque number range, a form
 * template, a card, identifier letters and three custom list values. Each setter stores a value
 * only when it differs from the current one, then raises a property-changed notification named
 * after the property. Clone builds a new filter from an existing one, and UpdateFilter copies
 * another filter's settings into this one. ExtendUIRules registers declarative per-property rules,
 * and ExtendUIValidationResults adds checks that span fields: date order, cheque order and a card
 * that is conditionally required.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.RF.API.FormTemplates;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.CustomLists;
using VALNEVIK.Huxley.UI.Model.Facades.Reporting;
using VALNEVIK.Huxley.UI.Model.Interfaces;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIPrintEmailPaySlipsFilter : UIObject<IUIPrintEmailPaySlipsFilter>,
        IUIPrintEmailPaySlipsFilter
    {
        /// <summary>
        /// Starts at zero, but the constructor sets it to 1 through the property. The rules in
        /// ExtendUIRules then keep it between 1 and 99.
        /// </summary>
        private short _printNCopiesOfEach;
        private DateTime? _fromDate;
        /// <summary>
        /// Defaults to true, so a new filter selects unprinted slips only.
        /// </summary>
        private bool _selectUnprintedOnly = true;
        private DateTime? _toDate;
        private string _chequeFromId;
        private string _chequeToId;
        private UIFormTemplateDefinition _formTemplateDefinition;
        /// <summary>
        /// Starts empty rather than null, so the getter returns a string until something is
        /// assigned.
        /// </summary>
        private string _identifiers = String.Empty;
        private UICustomListValue _customList1Value;

        private UICustomListValue _customList2Value;

        private UICustomListValue _customList3Value;

        private UICard _card;

        public UIPrintEmailPaySlipsFilter()
        {
            // Assigning through the property means that going from 0 to 1 counts as a change, so a
            // notification is raised during construction.
            PrintNCopiesOfEach = 1;
        }

        /// <summary>
        /// Plain auto-property with no notification. In the code shown, it is read only by the Card
        /// check in ExtendUIValidationResults.
        /// </summary>
        public bool IsSelectedCard { get; set; }

        public short PrintNCopiesOfEach
        {
            get => _printNCopiesOfEach;
            set
            {
                if (_printNCopiesOfEach != value)
                {
                    _printNCopiesOfEach = value;
                    InvokeUIPropertyChanged("PrintNCopiesOfEach");
                }
            }
        }

        public bool SelectUnprintedOnly
        {
            get => _selectUnprintedOnly;
            set
            {
                if (_selectUnprintedOnly != value)
                {
                    _selectUnprintedOnly = value;
                    InvokeUIPropertyChanged("SelectUnprintedOnly");
                }
            }
        }

        /// <summary>
        /// No notification is raised here. The date-order check in ExtendUIValidationResults does
        /// not read this flag; it looks only at FromDate and ToDate.
        /// </summary>
        public bool IsPaymentsDateRangeSelected { get; set; }

        public DateTime? FromDate
        {
            get => _fromDate;
            set
            {
                if (_fromDate != value)
                {
                    _fromDate = value;
                    InvokeUIPropertyChanged("FromDate");
                }
            }
        }

        public DateTime? ToDate
        {
            get => _toDate;
            set
            {
                if (_toDate != value)
                {
                    _toDate = value;
                    InvokeUIPropertyChanged("ToDate");
                }
            }
        }

        /// <summary>
        /// No notification is raised here. IsChequeRangeValid does not read this flag; it looks
        /// only at the two cheque ids.
        /// </summary>
        public bool IsChequeNumberRangeSelected { get; set; }

        public string ChequeFromId
        {
            // A null field reads back as an empty string, while ChequeToId returns its field
            // unchanged and can be null. IsChequeRangeValid treats null and empty alike.
            get => _chequeFromId ?? string.Empty;
            set
            {
                if (_chequeFromId != value)
                {
                    _chequeFromId = value;
                    InvokeUIPropertyChanged("ChequeFromId");
                }
            }
        }

        public string ChequeToId
        {
            get => _chequeToId;
            set
            {
                if (_chequeToId != value)
                {
                    _chequeToId = value;
                    InvokeUIPropertyChanged("ChequeToId");
                }
            }
        }

        public UIFormTemplateDefinition FormTemplateDefinition
        {
            // The first read of an unset template creates a default pay-cheque form template and
            // keeps it. Because of this, the getter never returns null, and assigning null only
            // makes the next read build a fresh default.
            get => _formTemplateDefinition ??
                   (_formTemplateDefinition =
                       new UIFormTemplateDefinition(new FormTemplateDefinition(FormTemplateType.PayChequeForm)));
            set
            {
                if (_formTemplateDefinition != value)
                {
                    _formTemplateDefinition = value;
                    InvokeUIPropertyChanged("FormTemplateDefinition");
                }
            }
        }

        /// <summary>
        /// Returns null for null input. Values are read through the source's getters, so a null
        /// ChequeFromId arrives as an empty string, and an unset template is created on the source
        /// and shared with the clone. PrintNCopiesOfEach and IsSelectedCard are not copied, so the
        /// clone has 1 copy and IsSelectedCard false.
        /// </summary>
        public static UIPrintEmailPaySlipsFilter Clone(UIPrintEmailPaySlipsFilter filter)
        {
            return filter == null
                ? null
                : new UIPrintEmailPaySlipsFilter
                {
                    Card = filter.Card,
                    ChequeFromId = filter.ChequeFromId,
                    ChequeToId = filter.ChequeToId,
                    FormTemplateDefinition = filter.FormTemplateDefinition,
                    SelectUnprintedOnly = filter.SelectUnprintedOnly,
                    IsChequeNumberRangeSelected = filter.IsChequeNumberRangeSelected,
                    IsPaymentsDateRangeSelected = filter.IsPaymentsDateRangeSelected,
                    FromDate = filter.FromDate,
                    ToDate = filter.ToDate,
                    Identifiers = filter.Identifiers,
                    CustomList1Value = filter.CustomList1Value,
                    CustomList2Value = filter.CustomList2Value,
                    CustomList3Value = filter.CustomList3Value
                };
        }

        /// <summary>
        /// A null filter leaves this one untouched. As in Clone, PrintNCopiesOfEach and
        /// IsSelectedCard are left as they are.
        /// </summary>
        public virtual void UpdateFilter(UIPrintEmailPaySlipsFilter filter)
        {
            if (filter == null) return;
            // Card is assigned before SuppressUIPropertyChanged is set to true. All of the later
            // assignments run while it is true.
            Card = filter.Card;
            SuppressUIPropertyChanged = true;
            ChequeFromId = filter.ChequeFromId;
            ChequeToId = filter.ChequeToId;
            FromDate = filter.FromDate;
            FormTemplateDefinition = filter.FormTemplateDefinition;
            SelectUnprintedOnly = filter.SelectUnprintedOnly;
            IsChequeNumberRangeSelected = filter.IsChequeNumberRangeSelected;
            IsPaymentsDateRangeSelected = filter.IsPaymentsDateRangeSelected;
            ToDate = filter.ToDate;
            Identifiers = filter.Identifiers;
            CustomList1Value = filter.CustomList1Value;
            CustomList2Value = filter.CustomList2Value;
            CustomList3Value = filter.CustomList3Value;
            SuppressUIPropertyChanged = false;
            // After suppression is cleared, a single notification is raised, for ToDate only.
            InvokeUIPropertyChanged("ToDate");
        }

        public string Identifiers
        {
            get => _identifiers;
            set
            {
                // The value is compared with the stored, normalised string. So assigning "cba"
                // when "ABC" is stored still runs the normalisation, ends with "ABC" again, and
                // raises a notification.
                if (value == _identifiers) return;

                // The value is upper-cased with current-culture ToUpper, repeated characters are
                // dropped, and the rest are sorted by character code. For example, "cbAc" becomes
                // "CBAC", then C, B, A, and finally "ABC".
                var identifierList = new List<char>();
                var newIdentifiers = value.ToUpper();
                foreach (var identifier in newIdentifiers)
                {
                    if (!identifierList.Contains(identifier))
                        identifierList.Add(identifier);
                }

                identifierList.Sort();
                _identifiers = new string(identifierList.ToArray());
                InvokeUIPropertyChanged("Identifiers");
            }
        }

        public UICustomListValue CustomList1Value
        {
            get => _customList1Value;
            set
            {
                // Equality here uses the == operator available to UICustomListValue. The same
                // holds for the other two custom list setters.
                if (value == _customList1Value) return;
                _customList1Value = value;
                InvokeUIPropertyChanged("CustomList1Value");
            }
        }

        public UICustomListValue CustomList2Value
        {
            get => _customList2Value;
            set
            {
                if (value == _customList2Value) return;
                _customList2Value = value;
                InvokeUIPropertyChanged("CustomList2Value");
            }
        }

        public UICustomListValue CustomList3Value
        {
            get => _customList3Value;
            set
            {
                if (value == _customList3Value) return;
                _customList3Value = value;
                InvokeUIPropertyChanged("CustomList3Value");
            }
        }

        /// <summary>
        /// Null when no card is set.
        /// </summary>
        public int? CardId => Card?.Id;

        public UICard Card
        {
            get => _card;
            set
            {
                if (value == _card) return;
                _card = value;
                InvokeUIPropertyChanged("Card");
            }
        }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // A null base result is treated as an empty list. The rules below are appended after
            // any rules from the base.
            var extendedUIRules = base.ExtendUIRules(uiRules) ?? new List<IUIBusinessRuleDescriptor>();
            var result = new List<IUIBusinessRuleDescriptor>(extendedUIRules)
            {
                new UIBusinessRuleDescriptor(GetType(), "Identifiers", "CommonBusinessRules.RegularExpressionMatch",
                    "CommonBusinessRules.RegularExpressionMatch", new List<RuleParameter>
                    {
                        new RuleParameter {Name = string.Empty, Value = "[a-zA-Z]{0,26}"}
                    }),
                new UIBusinessRuleDescriptor(GetType(), "Postcode", "CommonBusinessRules.RegularExpressionMatch",
                    "CommonBusinessRules.RegularExpressionMatch", new List<RuleParameter>
                    {
                        new RuleParameter {Name = string.Empty, Value = "[a-zA-Z0-9]{0,11}"}
                    }),
                new UIBusinessRuleDescriptor(GetType(), "Card",
                    "CommonBusinessRules.ForeignKeyRequired",
                    "CommonBusinessRules.ForeignKeyRequired",
                    new List<RuleParameter>
                    {
                        new RuleParameter()
                    }),
                new UIBusinessRuleDescriptor(GetType(), "PrintNCopiesOfEach", "CommonRules.ShortNotZero",
                    "CommonBusinessRules.ShortNotZero",
                    new List<RuleParameter>()),
                new UIBusinessRuleDescriptor(GetType(), "PrintNCopiesOfEach", "CommonBusinessRules.ShortMaxValue",
                    "CommonBusinessRules.ShortMaxValue", new List<RuleParameter>
                    {
                        new RuleParameter {Name = "", Value = "99"}
                    }),
                new UIBusinessRuleDescriptor(GetType(), "PrintNCopiesOfEach", "CommonBusinessRules.ShortMinValue",
                    "CommonBusinessRules.ShortMinValue", new List<RuleParameter>
                    {
                        new RuleParameter {Name = "", Value = "1"}
                    }),
                new UIBusinessRuleDescriptor(GetType(), "PrintNCopiesOfEach", "CommonBusinessRules.ShortNotNegative",
                    "CommonBusinessRules.ShortNotNegative",
                    new List<RuleParameter>
                    {
                        new RuleParameter()
                    }),
                new UIBusinessRuleDescriptor(GetType(), "Identifiers", "CommonBusinessRules.UpperCaseRequired",
                    "CommonBusinessRules.UpperCaseRequired", new List<RuleParameter>())
            };
            return result;
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(
            List<IUIValidationResult> results, string wrappedPropertyName)
        {
            // When a check passes, a UIObjectIsValid result is added for the properties it covers.
            // So every check reports on its properties on every run, whether it passes or fails.
            var extendedResults =
                new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));
            // The check runs only when both dates are set, and equal dates pass. If FromDate is
            // one day after ToDate, the error is attached to ToDate only.
            if (FromDate.HasValue && ToDate.HasValue && FromDate.Value > ToDate.Value)
                extendedResults.Add(new UIValidationResult(this, "ToDate",
                    Severity.Error, UIValidationCode.EndDateMustBeGreaterThanOrEqualToEffectiveDate));
            else
            {
                extendedResults.Add(new UIValidationResult(this, "FromDate",
                    Severity.Error, UIValidationCode.UIObjectIsValid));
                extendedResults.Add(new UIValidationResult(this, "ToDate",
                    Severity.Error, UIValidationCode.UIObjectIsValid));
            }

            // If the cheque range fails, the error is attached to ChequeToId. If it passes, both
            // ids are marked valid.
            if (!IsChequeRangeValid())
            {
                extendedResults.Add(new UIValidationResult(this, "ChequeToId",
                    Severity.Error,
                    UIValidationCode.ChequeRangeIsNotValid));
            }
            else
            {
                extendedResults.Add(new UIValidationResult(this, "ChequeFromId",
                    Severity.Error, UIValidationCode.UIObjectIsValid));
                extendedResults.Add(new UIValidationResult(this, "ChequeToId",
                    Severity.Error, UIValidationCode.UIObjectIsValid));
            }

            // A missing card is an error only when IsSelectedCard is true. With the flag false, a
            // null Card is marked valid.
            if (Card == null && IsSelectedCard)
            {
                extendedResults.Add(new UIValidationResult(this, "Card",
                    Severity.Error,
                    UIValidationCode.UIEntidyTypeForeignKeyRequired));
            }
            else
            {
                extendedResults.Add(new UIValidationResult(this, "Card",
                    Severity.Error, UIValidationCode.UIObjectIsValid));
            }
            return extendedResults;
        }

        private bool IsChequeRangeValid()
        {
            // If either end is null or empty, the range is open and passes.
            if (string.IsNullOrEmpty(ChequeFromId) || string.IsNullOrEmpty(ChequeToId)) return true;

            int toId, fromId;
            // When both ends parse as integers, the range fails only if it descends. For example,
            // "100" to "99" fails and "99" to "99" passes. If only one end is numeric, the text
            // comparison below is used, so "A10" to "A9" passes because '1' sorts before '9'.
            if (int.TryParse(ChequeToId, out toId) && int.TryParse(ChequeFromId, out fromId))
            {
                if (toId < fromId) return false;
                return true;
            }
            // Other text compares culture-sensitively and must not descend, so identical
            // non-numeric ends such as "A1" to "A1" pass, like equal numbers.
            return string.Compare(ChequeFromId, ChequeToId) <= 0;
        }
    }
}
