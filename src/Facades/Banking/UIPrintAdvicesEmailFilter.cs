/*
 * Holds the criteria a user picks for printing or emailing payment advices: date and cheque-number
 * ranges, payment type, a card, up to three custom-list values, a form template and a set of
 * identifier letters. Each setter stores a value and raises a UI property-changed notification
 * only when the value actually changes. Clone and UpdateFilter copy these values between instances
 * through the setters. The validation override checks the date range, the cheque range and the
 * card. ConvertToDTO flattens the filter into a DTO, turning card and custom-list objects into
 * their ids.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.CustomLists;
using VALNEVIK.Huxley.UI.Model.Facades.Reporting;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIPrintAdvicesEmailFilter : UIObject<IUIPrintAdvicesEmailFilter>, IUIPrintAdvicesEmailFilter
    {
        private bool _selectUnprintedOnly;
        private DateTime? _fromDate;
        private DateTime? _toDate;
        /// <summary>
        /// Starts as an empty string rather than null; the Identifiers setter also only ever stores
        /// a built string.
        /// </summary>
        private string _identifiers = string.Empty;
        private string _chequeFromId;
        private string _chequeToId;
        private PaymentTypeFilter _paymentType;
        private UIFormTemplateDefinition _formTemplateDefinition;
        private UICustomListValue _customList1Value;
        private UICustomListValue _customList2Value;
        private UICustomListValue _customList3Value;
        private UICard _card;

        /// <summary>
        /// Defaults are set through the properties, so the UnprintedOnly flag and both cheque ids
        /// raise notifications here. The dates are already null, so assigning null returns early
        /// and raises nothing.
        /// </summary>
        public UIPrintAdvicesEmailFilter()
        {
            SelectUnprintedOnly = true;
            FromDate = null;
            ToDate = null;
            ChequeFromId = String.Empty;
            ChequeToId = String.Empty;
        }

        public PaymentTypeFilter PaymentType
        {
            get { return _paymentType; }
            set
            {
                if (_paymentType == value) { return; }

                _paymentType = value;
                InvokeUIPropertyChanged("PaymentType");
            }
        }

        public bool SelectUnprintedOnly
        {
            get { return _selectUnprintedOnly; }
            set
            {
                if (_selectUnprintedOnly == value)
                {
                    return;
                }

                _selectUnprintedOnly = value;
                InvokeUIPropertyChanged("SelectUnprintedOnly");
            }
        }

        public DateTime? FromDate
        {
            get { return _fromDate; }
            set
            {
                if (_fromDate == value)
                {
                    return;
                }

                _fromDate = value;
                InvokeUIPropertyChanged("FromDate");
            }
        }

        public DateTime? ToDate
        {
            get { return _toDate; }
            set
            {
                if (_toDate == value) { return; }

                _toDate = value;
                InvokeUIPropertyChanged("ToDate");
            }
        }

        public string ChequeFromId
        {
            // Null is read back as an empty string. The setter still compares against the raw
            // field, so a null field and an empty value count as different.
            get { return _chequeFromId ?? string.Empty; }    
            set
            {
                if (_chequeFromId == value) { return; }

                _chequeFromId = value;
                InvokeUIPropertyChanged("ChequeFromId");
            }
        }

        public string ChequeToId
        {
            // Unlike ChequeFromId, this getter passes a null field straight through.
            get { return _chequeToId; }
            set
            {
                if (_chequeToId == value) { return; }

                _chequeToId = value;
                InvokeUIPropertyChanged("ChequeToId");
            }
        }

        /// <summary>
        /// The stored value is a normalized letter set rather than the raw input.
        /// </summary>
        public string Identifiers
        {
            get { return _identifiers; }
            set
            {
                // The comparison is against the raw input, so input that differs from the stored
                // set only in case or order still runs the normalization and raises the
                // notification.
                if (value == _identifiers) { return; }

                // Uppercases, drops repeated characters and sorts the rest. For example, "cBa"
                // becomes "ABC", and "bAa" becomes "BAA" and then "AB".
                var characters = new List<Char>();
                var upperValue = value.ToUpper();
                foreach (char character in upperValue)
                {
                    if (!characters.Contains(character))
                    {
                        characters.Add(character);
                    }
                }

                characters.Sort();
                _identifiers = new string(characters.ToArray());
                InvokeUIPropertyChanged("Identifiers");
            }
        }

        public UIFormTemplateDefinition FormTemplateDefinition
        {
            get { return _formTemplateDefinition; }
            set
            {
                if (_formTemplateDefinition == value) { return; }

                _formTemplateDefinition = value;
                InvokeUIPropertyChanged("FormTemplateDefinition");
            }
        }

        public UICustomListValue CustomList1Value
        {
            get { return _customList1Value; }
            set
            {
                if (value == _customList1Value) { return; }

                _customList1Value = value;
                InvokeUIPropertyChanged("CustomList1Value");
            }
        }

        public UICustomListValue CustomList2Value
        {
            get { return _customList2Value; }
            set
            {
                if (value == _customList2Value) { return; }

                _customList2Value = value;
                InvokeUIPropertyChanged("CustomList2Value");
            }
        }

        public UICustomListValue CustomList3Value
        {
            get { return _customList3Value; }
            set
            {
                if (value == _customList3Value) { return; }

                _customList3Value = value;
                InvokeUIPropertyChanged("CustomList3Value");
            }
        }

        /// <summary>
        /// Derived from Card and has no field or notification of its own, so a Card change also
        /// changes this value.
        /// </summary>
        public int? CardId
        {
            get
            {
                return Card == null 
                           ? (int?) null
                           : Card.Id;
            }
        }

        public UICard Card
        {
            get { return _card; }
            set
            {
                if (value == _card) { return; }

                _card = value;
                InvokeUIPropertyChanged("Card");
            }
        }

        public bool IsTemplateSet { get; set; }

        /// <summary>
        /// Builds a new instance through its setters, so notifications fire on the copy, not on the
        /// source. A null source gives null.
        /// </summary>
        public static UIPrintAdvicesEmailFilter Clone(UIPrintAdvicesEmailFilter filter)
        {
            if (filter == null)
            {
                return null;
            }

            return new UIPrintAdvicesEmailFilter
                       {
                           ChequeFromId = filter.ChequeFromId,
                           ChequeToId = filter.ChequeToId,
                           FromDate = filter.FromDate,
                           FormTemplateDefinition = filter.FormTemplateDefinition,
                           SelectUnprintedOnly = filter.SelectUnprintedOnly,
                           ToDate = filter.ToDate,
                           CustomList1Value = filter.CustomList1Value,
                           CustomList2Value = filter.CustomList2Value,
                           CustomList3Value = filter.CustomList3Value,
                           Card = filter.Card,
                           Identifiers = filter.Identifiers,
                           PaymentType = filter.PaymentType,
                           IsTemplateSet = true
                       };
        }

        /// <summary>
        /// Copies the source's filter values into this instance. A null source leaves it unchanged.
        /// IsTemplateSet and IsSelectedCard are not copied.
        /// </summary>
        public virtual void UpdateFilter(UIPrintAdvicesEmailFilter filter)
        {
            if (filter == null)
            {
                return;
            }
            // The field copies run between the two SuppressUIPropertyChanged assignments, so the
            // base class can hold back the per-property notifications while the batch is copied.
            SuppressUIPropertyChanged = true;
            ChequeFromId = filter.ChequeFromId;
            ChequeToId = filter.ChequeToId;
            FromDate = filter.FromDate;
            FormTemplateDefinition = filter.FormTemplateDefinition;
            SelectUnprintedOnly = filter.SelectUnprintedOnly;
            ToDate = filter.ToDate;
            CustomList1Value = filter.CustomList1Value;
            CustomList2Value = filter.CustomList2Value;
            CustomList3Value = filter.CustomList3Value;
            Card = filter.Card;
            Identifiers = filter.Identifiers;
            PaymentType = filter.PaymentType;
            SuppressUIPropertyChanged = false;

            // After the batch, a single ToDate notification is raised, whatever actually changed.
            InvokeUIPropertyChanged("ToDate");
        }

        /// <summary>
        /// Keeps any base rules and appends descriptors for Identifiers, a Postcode entry and Card.
        /// Each descriptor is keyed by this instance's runtime type and a property name.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var baseRules = base.ExtendUIRules(uiRules);
            var descriptors = new List<IUIBusinessRuleDescriptor>();
            if (baseRules != null)
            {
                descriptors.AddRange(baseRules);
            }

            // Allows up to 26 letters, which is the most that the deduplicating Identifiers setter
            // can keep.
            descriptors.Add(new UIBusinessRuleDescriptor(GetType(), "Identifiers", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
                        new List<RuleParameter> { new RuleParameter { Name = "", Value = "[a-zA-Z]{0,26}" } }));
            descriptors.Add(new UIBusinessRuleDescriptor(GetType(), "Postcode", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch",
                new List<RuleParameter> { new RuleParameter { Name = "", Value = "[a-zA-Z0-9]{0,11}" } }));
            // The single parameter in this list is the default RuleParameter value rather than an
            // empty list.
            descriptors.Add(new UIBusinessRuleDescriptor(GetType(), "Card", "CommonBusinessRules.ForeignKeyRequired", "CommonBusinessRules.ForeignKeyRequired", new List<RuleParameter> { default(RuleParameter) }));
            descriptors.Add(new UIBusinessRuleDescriptor(GetType(), "Identifiers", "CommonBusinessRules.UpperCaseRequired", "CommonBusinessRules.UpperCaseRequired", new List<RuleParameter>()));

            return descriptors;
        }

        /// <summary>
        /// Every call adds a result for each checked property: one with a validation code when the
        /// check fails, and otherwise one with no code for the same property.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var validationResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));
            // The nullable comparison is false when either date is null. For example, From 10th
            // and To 5th puts an error on ToDate, while a missing ToDate takes the else branch.
            if (FromDate > ToDate)
            {
                validationResults.Add(new UIValidationResult(this, "ToDate", Severity.Error, UIValidationCode.ToDateEarlierThanFromDate));
            }
            else
            {
                validationResults.Add(new UIValidationResult(this, "FromDate", Severity.Error));
                validationResults.Add(new UIValidationResult(this, "ToDate", Severity.Error));
            }

            // A false result from IsValidIdRange is treated as a reversed cheque range. The
            // error is placed on ChequeToId.
            if (!UIPrintAdvicesFilter.IsValidIdRange(ChequeFromId, ChequeToId))
            {
                validationResults.Add(new UIValidationResult(this, "ChequeToId", Severity.Error, UIValidationCode.ToIdPrecedesFromId));
            }
            else
            {
                validationResults.Add(new UIValidationResult(this, "ChequeFromId", Severity.Error));
                validationResults.Add(new UIValidationResult(this, "ChequeToId", Severity.Error));
            }

            // Card is required only when IsSelectedCard is true. A null Card is accepted
            // otherwise.
            if (Card == null && IsSelectedCard)
            {
                validationResults.Add(new UIValidationResult(this, "Card", Severity.Error, UIValidationCode.ForeignKeyRequired));
            }
            else
            {
                validationResults.Add(new UIValidationResult(this, "Card", Severity.Error));
            }

            return validationResults;
        }

        public bool IsSelectedCard { get; set; }

        /// <summary>
        /// Copies the filter values into a PrintAdvicesEmailFilterDTO. Custom-list values become
        /// their ids, or null when unset. FormTemplateDefinition and IsTemplateSet are not carried
        /// into the DTO.
        /// </summary>
        public IPrintAdvicesEmailFilter ConvertToDTO()
        {
            var filter = new PrintAdvicesEmailFilterDTO
            {
                CardId = CardId,
                ChequeFromId = ChequeFromId,
                ChequeToId = ChequeToId,
                CustomListValue1 = CustomList1Value == null ? (int?)null : CustomList1Value.Id,
                CustomListValue2 = CustomList2Value == null ? (int?)null : CustomList2Value.Id,
                CustomListValue3 = CustomList3Value == null ? (int?)null : CustomList3Value.Id,
                FromDate = FromDate,
                Identifiers = Identifiers,
                SelectUnprintedOnly = SelectUnprintedOnly,
                ToDate = ToDate,
                PaymentType = (int?)this.PaymentType,
            };

            return filter;
        }
    }
}
