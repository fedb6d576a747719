/*
 * Holds the user's choices for selecting and printing cheque advices, and turns them into a
 * presentation DTO. Each setter raises a property-change notification only when the stored value
 * actually changes. Clone builds a new filter from an existing one, while UpdateFilter copies one
 * filter into another and batches most of the notifications. ExtendUIRules adds declarative rule
 * descriptors, and ExtendUIValidationResults adds three computed checks: the date range, the
 * cheque id range through IsValidIdRange, and a required card when IsSelectedCard is set.
 * ConvertToDTO reduces the referenced UI objects to their ids for the presentation layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.CustomLists;
using VALNEVIK.Huxley.UI.Model.Facades.Reporting;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using PresentationEntityInterfaces = VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using RFInterfaces = VALNEVIK.Huxley.RF.API;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    public class UIPrintAdvicesFilter : UIObject<IUIPrintAdvicesFilter>, IUIPrintAdvicesFilter
    {
        #region Fields

        private UIAccount _account;

        private PresentationEntityInterfaces.ChequeTypeFilter _chequeType;
        private short _printNCopiesOfEach;
        private bool _selectUnprintedOnly;
        private DateTime? _fromDate;
        private DateTime? _toDate;
        private string _chequeFromId;
        private string _chequeToId;
        private UIFormTemplateDefinition _formTemplateDefinition;

        private PaymentTypeFilter _paymentType;

        /// <summary>
        /// Starts as an empty string rather than null, so the getter returns empty text before any
        /// assignment and the setter's first comparison is against empty text.
        /// </summary>
        private string _identifiers = string.Empty;   
        private UICustomListValue _customList1Value;
        private UICustomListValue _customList2Value;
        private UICustomListValue _customList3Value; 
        private UICard _card;

        #endregion

        #region Constructors

        /// <summary>
        /// Defaults are assigned through the properties, so each assignment that changes a field
        /// raises a notification during construction: one copy, unprinted cheques only, any cheque
        /// type, no dates and empty cheque ids.
        /// </summary>
        public UIPrintAdvicesFilter()
        {
            this.Account = null;
            this.ChequeType = PresentationEntityInterfaces.ChequeTypeFilter.Any;
            this.PrintNCopiesOfEach = 1;
            this.SelectUnprintedOnly = true;
            this.FromDate = null;
            this.ToDate = null;
            this.ChequeFromId = string.Empty;
            this.ChequeToId = string.Empty;
        }

        #endregion

        #region IUIPrintAdvicesFilter Members

        public UIAccount Account
        {
            get { return _account; }
            set
            {
                if (_account != value)
                {
                    _account = value;
                    this.InvokeUIPropertyChanged("Account");
                }
            }
        }

        /// <summary>
        /// Null when no account is chosen, otherwise the account's Id; it is computed on each read
        /// and raises no notification of its own.
        /// </summary>
        public int? AccountId { get { return this.Account == null ? (int?)null : this.Account.Id; } }

        public PresentationEntityInterfaces.ChequeTypeFilter ChequeType
        {
            get { return _chequeType; }
            set
            {
                if (_chequeType != value)
                {
                    _chequeType = value;
                    this.InvokeUIPropertyChanged("ChequeType");
                }
            }
        }

        public short PrintNCopiesOfEach
        {
            get { return _printNCopiesOfEach; }
            set
            {
                if (_printNCopiesOfEach != value)
                {
                    _printNCopiesOfEach = value;
                    this.InvokeUIPropertyChanged("PrintNCopiesOfEach");
                }
            }
        }

        public bool SelectUnprintedOnly
        {
            get { return _selectUnprintedOnly; }
            set
            {
                if (_selectUnprintedOnly != value)
                {
                    _selectUnprintedOnly = value;
                    this.InvokeUIPropertyChanged("SelectUnprintedOnly");
                }
            }
        }

        public DateTime? FromDate
        {
            get { return _fromDate; }
            set
            {
                if (_fromDate != value)
                {
                    _fromDate = value;
                    this.InvokeUIPropertyChanged("FromDate");
                }
            }
        }

        public DateTime? ToDate
        {
            get { return _toDate; }
            set
            {
                if (_toDate != value)
                {
                    _toDate = value;
                    this.InvokeUIPropertyChanged("ToDate");
                }
            }
        }

        public string ChequeFromId
        {
            // A null field reads as an empty string here, while ChequeToId returns its field as
            // stored.
            get { return _chequeFromId ?? string.Empty; }
            set
            {
                if (_chequeFromId != value)
                {
                    _chequeFromId = value;
                    this.InvokeUIPropertyChanged("ChequeFromId");
                }
            }
        }

        public string ChequeToId
        {
            get { return _chequeToId; }
            set
            {
                if (_chequeToId != value)
                {
                    _chequeToId = value;
                    this.InvokeUIPropertyChanged("ChequeToId");
                }
            }
        }

        public UIFormTemplateDefinition FormTemplateDefinition
        {
            get { return _formTemplateDefinition; }
            set
            {
                if (_formTemplateDefinition != value)
                {
                    _formTemplateDefinition = value;
                    this.InvokeUIPropertyChanged("FormTemplateDefinition");
                }
            }
        }
        /// <summary>
        /// Plain auto-property with no change notification; Clone copies it, and UpdateFilter sets
        /// it to true whatever the source holds.
        /// </summary>
        public Boolean IsTemplateSet
        {
            get;
            set;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null for a null source. Values go through the setters, so Identifiers is
        /// normalised again, which leaves already normalised text the same. The new instance also
        /// raises notifications wherever a value differs from its constructor default.
        /// IsSelectedCard is not carried over and keeps its default of false.
        /// </summary>
        public static UIPrintAdvicesFilter Clone(UIPrintAdvicesFilter filter)
        {
            if (filter == null)
            {
                return null;
            }

            return new UIPrintAdvicesFilter
                       {
                           Card = filter.Card,
                           PaymentType = filter.PaymentType,
                           Account = filter.Account,
                           ChequeFromId = filter.ChequeFromId,
                           ChequeToId = filter.ChequeToId,
                           ChequeType = filter.ChequeType,
                           FromDate = filter.FromDate,
                           PrintNCopiesOfEach = filter.PrintNCopiesOfEach,
                           FormTemplateDefinition = filter.FormTemplateDefinition,
                           SelectUnprintedOnly = filter.SelectUnprintedOnly,
                           ToDate = filter.ToDate,
                           Identifiers = filter.Identifiers,
                           CustomList1Value = filter.CustomList1Value,
                           CustomList2Value = filter.CustomList2Value,
                           CustomList3Value = filter.CustomList3Value,
                           IsTemplateSet = filter.IsTemplateSet
                       };
        }

        /// <summary>
        /// Does nothing for a null source. Card is assigned before SuppressUIPropertyChanged is
        /// set, so its change is notified on its own. The remaining assignments run while
        /// suppression is set, and a single ToDate notification follows. IsTemplateSet ends up true
        /// for every non-null source, and IsSelectedCard is left unchanged.
        /// </summary>
        public virtual void UpdateFilter(UIPrintAdvicesFilter filter)
        {
            if (filter == null)
            {
                return;
            }

            Card = filter.Card;
            this.SuppressUIPropertyChanged = true;
            PaymentType = filter.PaymentType;
            Account = filter.Account;
            ChequeFromId = filter.ChequeFromId;
            ChequeToId = filter.ChequeToId;
            ChequeType = filter.ChequeType;
            FromDate = filter.FromDate;
            PrintNCopiesOfEach = filter.PrintNCopiesOfEach;
            FormTemplateDefinition = filter.FormTemplateDefinition;
            SelectUnprintedOnly = filter.SelectUnprintedOnly;
            ToDate = filter.ToDate;
            Identifiers = filter.Identifiers;
            CustomList1Value = filter.CustomList1Value;
            CustomList2Value = filter.CustomList2Value;
            CustomList3Value = filter.CustomList3Value;
            this.SuppressUIPropertyChanged = false;
            this.InvokeUIPropertyChanged("ToDate");
            IsTemplateSet = true;
        }


        #endregion

        #region IUIPrintAdvicesFilter Members


        public PaymentTypeFilter PaymentType
        {
            get
            {
                return _paymentType;
            }
            set
            {
                if (_paymentType != value)
                {
                    _paymentType = value;
                    this.InvokeUIPropertyChanged("PaymentType");
                }
            }
        }

        public string Identifiers
        {
            get
            {
                return _identifiers;
            }
            set
            {
                // Compares the raw incoming text with the stored normalised text. Assigning "ba"
                // while "AB" is stored therefore still normalises and raises a notification, even
                // though the result is unchanged.
                if (value != _identifiers)
                {
                    List<Char> tempIdentifiers = new List<char>();
                    // The value must not be null, because ToUpper is called on it directly;
                    // upper-casing uses the current culture.
                    string valueUpper = value.ToUpper();
                    // Keeps the first occurrence of each character, then sorts by character code:
                    // "cab a" becomes "CAB A", then "CAB " after removing the repeat, then " ABC".
                    for (int index = 0; index < valueUpper.Length; index++)
                    {
                        Char identifier = valueUpper[index];
                        if (!tempIdentifiers.Contains(identifier))
                        {
                            tempIdentifiers.Add(identifier);
                        }
                    }
                    tempIdentifiers.Sort();
                    _identifiers = new string(tempIdentifiers.ToArray());
                    this.InvokeUIPropertyChanged("Identifiers");
                }
                        
                
            }
        }

        public UICustomListValue CustomList1Value
        {
            get { return _customList1Value; }
            set
            {
                if (value == _customList1Value)
                    return;
                _customList1Value = value;
                this.InvokeUIPropertyChanged("CustomList1Value");

            }
        }

        public UICustomListValue CustomList2Value
        {
            get { return _customList2Value; }
            set
            {
                if (value == _customList2Value)
                    return;
                _customList2Value = value;
                this.InvokeUIPropertyChanged("CustomList2Value");

            }
        }

        public UICustomListValue CustomList3Value
        {
            get { return _customList3Value; }
            set
            {
                if (value == _customList3Value)
                    return;
                _customList3Value = value;
                this.InvokeUIPropertyChanged("CustomList3Value");

            }
        }
        /// <summary>
        /// Null when no card is set, otherwise the card's Id; ConvertToDTO sends this value as
        /// CardId.
        /// </summary>
        public int? CardId
        {
            get { return Card == null ? (int?)  null : Card.Id; }
        }

        public UICard Card
        {
            get
            {
                return _card;
            }
            set
            {
                if (value == _card)
                    return;
                _card = value;
                this.InvokeUIPropertyChanged("Card");
            }
        }
        #endregion

        /// <summary>
        /// Starts from the base descriptors and appends this filter's own rules; a null base result
        /// contributes nothing, and each call returns a new list.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var retVal = base.ExtendUIRules(uiRules);

            List<IUIBusinessRuleDescriptor> list = new List<IUIBusinessRuleDescriptor>();
            if (retVal != null)
                list.AddRange(retVal);

            list.Add(new UIBusinessRuleDescriptor(this.GetType(), "Identifiers", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch", new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = "[a-zA-Z]{0,26}" } }));
            list.Add(new UIBusinessRuleDescriptor(this.GetType(), "Postcode", "CommonBusinessRules.RegularExpressionMatch", "CommonBusinessRules.RegularExpressionMatch", new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = "[a-zA-Z0-9]{0,11}" } }));
            list.Add(new UIBusinessRuleDescriptor(this.GetType(), "Card", "CommonBusinessRules.ForeignKeyRequired", "CommonBusinessRules.ForeignKeyRequired", new List<RuleParameter> { new RuleParameter { } }));
            // Together, the four descriptors on PrintNCopiesOfEach describe a copy count from 1
            // through 99 by their rule names and parameters.
            list.Add(new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEach", "CommonRules.ShortNotZero", "CommonBusinessRules.ShortNotZero", new List<RuleParameter>()));
            list.Add(new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEach", "CommonBusinessRules.ShortMaxValue", "CommonBusinessRules.ShortMaxValue", new List<RuleParameter> { new RuleParameter { Name = "", Value = "99" } }));
            list.Add(new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEach", "CommonBusinessRules.ShortMinValue", "CommonBusinessRules.ShortMinValue", new List<RuleParameter> { new RuleParameter { Name = "", Value = "1" } }));
            list.Add(new UIBusinessRuleDescriptor(this.GetType(), "PrintNCopiesOfEach", "CommonBusinessRules.ShortNotNegative", "CommonBusinessRules.ShortNotNegative", new List<RuleParameter> { new RuleParameter { } }));
            list.Add(new UIBusinessRuleDescriptor(this.GetType(), "Identifiers", "CommonBusinessRules.UpperCaseRequired", "CommonBusinessRules.UpperCaseRequired", new List<RuleParameter>()));

            return list;
        }

        /// <summary>
        /// Copies the base results into a new list and appends the computed checks. Each check adds
        /// either an error code on the offending field or Validated results for the fields
        /// involved, so every call reports on all of them.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var extendedUIValidationResults = base.ExtendUIValidationResults(results, wrappedPropertyName);

            var newValidationResults = new List<IUIValidationResult>(extendedUIValidationResults);

            // The lifted comparison on nullable dates is false when either date is null, so a
            // missing bound never produces the error. A From date later than the To date reports
            // the error on ToDate.
            if (this.FromDate > this.ToDate)
            {
                newValidationResults.Add(new UIValidationResult(this, "ToDate", Severity.Error, UIValidationCode.AdvanceUTCToDateCannotBeLessThanFromDate, null));
            }
            else
            {
                newValidationResults.Add(new UIValidationResult(this, "FromDate", Severity.Error, UIValidationCode.Validated, null));
                newValidationResults.Add(new UIValidationResult(this, "ToDate", Severity.Error, UIValidationCode.Validated, null));
            }
            
            if (!UIPrintAdvicesFilter.IsValidIdRange(ChequeFromId, ChequeToId))
            {
                newValidationResults.Add(new UIValidationResult(this, "ChequeToId", Severity.Error, UIValidationCode.AdvanceUTCToIdCannotBeLessThanFromId, null));
            }
            else
            {
                newValidationResults.Add(new UIValidationResult(this, "ChequeFromId", Severity.Error, UIValidationCode.Validated, null));
                newValidationResults.Add(new UIValidationResult(this, "ChequeToId", Severity.Error, UIValidationCode.Validated, null));
            }

            // A missing card is an error only when IsSelectedCard is true; when it is false, a
            // null Card still gets Validated.
            if (this.Card == null && IsSelectedCard)
            {
                newValidationResults.Add(new UIValidationResult(this, "Card", Severity.Error, UIValidationCode.ForeignKeyRequired, null));
            }
            else
            {
                newValidationResults.Add(new UIValidationResult(this, "Card", Severity.Error, UIValidationCode.Validated, null));
            }


            return newValidationResults;
        }

        /// <summary>
        /// Decides whether a cheque id range is in order; an empty range and a range open on one
        /// side are both accepted.
        /// </summary>
        internal static bool IsValidIdRange(string fromId, string toId)
        {
            // No cheque range at all counts as valid.
            if (string.IsNullOrEmpty(toId) && string.IsNullOrEmpty(fromId))
            {
                return true;
            }

            // Reached only when at least one id is set, so this branch accepts exactly one side
            // being given.
            if (string.IsNullOrEmpty(toId) && !string.IsNullOrEmpty(fromId)
                || !string.IsNullOrEmpty(toId) && string.IsNullOrEmpty(fromId))
            {
                return true;
            }

            //Check if the Ids' are numeric
            decimal numericIdTo, numericIdFrom;
            // When both ids parse as numbers they are compared by value, so "9" to "10" passes
            // where a text compare would put "10" first. Decimal.TryParse uses the current
            // culture.
            if (Decimal.TryParse(toId, out numericIdTo) && Decimal.TryParse(fromId, out numericIdFrom))
            {
                return (numericIdTo >= numericIdFrom);
            }

            // Otherwise the code falls back to culture-sensitive string comparison: "A100" to
            // "A200" passes, while "B1" to "A9" fails.
            return (String.Compare(fromId, toId) <= 0) ? true : false;
        }

        /// <summary>
        /// Plain auto-property read by ExtendUIValidationResults to decide whether Card is
        /// required; it raises no notification.
        /// </summary>
        public bool IsSelectedCard { get; set; }

        /// <summary>
        /// Flattens the card and custom-list objects to nullable ids and PaymentType to its int
        /// value. Account, ChequeType, PrintNCopiesOfEach and FormTemplateDefinition are not set
        /// here.
        /// </summary>
        public PresentationEntityInterfaces.IPrintAdvicesFilter ConvertToDTO()
        {
            var dto = new PresentationEntityInterfaces.PrintAdvicesFilterDTO
                          {
                              CardId = this.CardId,
                              ChequeFromId = this.ChequeFromId,
                              ChequeToId = this.ChequeToId,
                              CustomListValue1 = CustomList1Value == null ? (int?)null : CustomList1Value.Id,
                              CustomListValue2 = CustomList2Value == null ? (int?)null : CustomList2Value.Id,
                              CustomListValue3 = CustomList3Value == null ? (int?)null : CustomList3Value.Id,
                              FromDate = FromDate,
                              ToDate = ToDate,
                              Identifiers = this.Identifiers,
                              PaymentType = (int)this.PaymentType,
                              SelectUnprintedOnly = SelectUnprintedOnly
                          };
            return dto;
        }
    }
}
