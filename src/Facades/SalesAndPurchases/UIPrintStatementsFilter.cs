/*
 * Holds the user's choices for customer statements: statement type, date range, copy count,
 * customer card, three custom list values and an identifier letter set. Most of these settings
 * raise UI property-change notifications when they change. The constructor fills in defaults,
 * Clone and UpdateFilter copy one filter's settings into a new or an existing instance, and
 * ConvertToDTO flattens the selections into a StatementSummaryDTO with lookups reduced to their
 * Ids. ExtendUIRules and ExtendUIValidationResults add copy-count, identifier and date-range
 * checks on top of the base validation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.CustomLists;
using VALNEVIK.Huxley.UI.Model.Facades.Reporting;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    public class UIPrintStatementsFilter : UIObject<IStatementSummaryFilter>, IStatementSummaryFilter
    {
        private StatementTypeFilter _statementType;
        private bool _includeCustomersWith0Balances;
        private bool _onlyIncludeInvoicesToStatementDate;
        private short _printNCopiesOfEach;
        private DateTime _fromDate;
        private DateTime _toDate;
        private UIFormTemplateDefinition _selectedFormforCheque;
        public readonly string DateQueryFormat = "yyyy-MM-dd";
        private bool _addFinanceCharges;
        private bool _showItemisedPaymentDetails;
        private string _identifiers = string.Empty;
        private UICustomListValue _customList1Value;
        private UICustomListValue _customList2Value;
        private UICustomListValue _customList3Value;
        private UICardLookup _card;

        /// <summary>
        /// Defaults are both include flags as set below, one copy, and a range from the first day
        /// of the client's current month to the client's today. StatementType stays at its enum
        /// default, and AddFinanceCharges and IncludeCustomersWith0Balances stay false.
        /// </summary>
        public UIPrintStatementsFilter()
        {
            OnlyIncludeInvoicesToStatementDate = true;
            ShowItemisedPaymentDetails = true;
            PrintNCopiesOfEach = 1;
            FromDate = DateUtility.GetFirstDayOfThisMonth(DateUtility.TodayForClient());
            ToDate = DateUtility.TodayForClient();

        }

        public StatementTypeFilter StatementType
        {
            get { return _statementType; }
            set
            {
                if (_statementType != value)
                {
                    _statementType = value;
                    InvokeUIPropertyChanged("StatementType");
                }
            }
        }

        public bool AddFinanceCharges
        {
            get { return _addFinanceCharges; }
            // Raises its notification on every assignment, even of an unchanged value, unlike
            // StatementType, the dates and the copy count.
            set 
            { 
                _addFinanceCharges = value; 
                InvokeUIPropertyChanged("AddFinanceCharges"); 
            }
        }

        public bool ShowItemisedPaymentDetails
        {
            get { return _showItemisedPaymentDetails; }
            set
            {
                _showItemisedPaymentDetails = value;
                InvokeUIPropertyChanged("ShowItemisedPaymentDetails");
            }
        }

        /// <summary>
        /// Get or Set PrintNCopiesOfEach
        /// </summary>
        public short PrintNCopiesOfEach
        {
            get { return _printNCopiesOfEach; }
            set
            {
                // The setter accepts any short and only skips the notification when the value is
                // unchanged; the 1 to 99 range is enforced by the rules in ExtendUIRules, not
                // here.
                if (_printNCopiesOfEach != value)
                {
                    _printNCopiesOfEach = value;
                    InvokeUIPropertyChanged("PrintNCopiesOfEach");
                }
            }
        }

        public int? CustomListValue3
        {
            // Null when no third custom list value is selected, otherwise that value's Id. CardId
            // and the other two CustomListValue properties follow the same pattern.
            get { return CustomList3Value == default(UICustomListValue) ? null : (int?)CustomList3Value.Id; }
        }

        public DateTime FromDate
        {
            get { return _fromDate; }
            set
            {
                if (_fromDate != value)
                {
                    _fromDate = value;
                    InvokeUIPropertyChanged("FromDate");
                }
            }
        }

        public DateTime ToDate
        {
            get { return _toDate; }
            set
            {
                if (_toDate != value)
                {
                    _toDate = value;
                    InvokeUIPropertyChanged("ToDate");
                }
            }
        }

        public UIFormTemplateDefinition SelectedFormforCheque
        {
            get { return _selectedFormforCheque; }
            set
            {
                if (this._selectedFormforCheque != value)
                {
                    this._selectedFormforCheque = value;
                    InvokeUIPropertyChanged("SelectedFormForCheque");

                }
            }
        }

        /// <summary>
        /// UpdateFilter sets this to true; nothing in this class sets it back to false.
        /// </summary>
        public bool IsTemplateUpdated { get; set; }

        public int? CurrentFilterType
        {
            // Exposes StatementType as its integer value for the DTO. Assigning null leaves
            // StatementType unchanged, and any non-null int is cast to StatementTypeFilter without
            // a range check.
            get { return (int)StatementType; }
            set
            {
                if (value != null) StatementType = (StatementTypeFilter)value;
            }
        }

        /// <summary>
        /// Returns null for null input. The new instance starts from constructor defaults, which
        /// the initializer then overwrites. IsTemplateUpdated and IsBlankType are not copied, so
        /// the clone has both false. Card, the custom list values and the cheque form are assigned
        /// as they are, not rebuilt.
        /// </summary>
        public static UIPrintStatementsFilter Clone(UIPrintStatementsFilter filter)
        {
            if (filter == null)
                return null;

            return new UIPrintStatementsFilter
            {
                Identifiers = filter.Identifiers,
                FromDate = filter.FromDate,
                PrintNCopiesOfEach = filter.PrintNCopiesOfEach,
                SelectedFormforCheque = filter.SelectedFormforCheque,
                ToDate = filter.ToDate,
                StatementType = filter.StatementType,
                OnlyIncludeInvoicesToStatementDate = filter.OnlyIncludeInvoicesToStatementDate,
                IncludeCustomersWith0Balances = filter.IncludeCustomersWith0Balances,
                ShowItemisedPaymentDetails = filter.ShowItemisedPaymentDetails,
                AddFinanceCharges = filter.AddFinanceCharges,
                Card = filter.Card,
                CustomList1Value = filter.CustomList1Value,
                CustomList2Value = filter.CustomList2Value,
                CustomList3Value = filter.CustomList3Value
            };
        }

        /// <summary>
        /// Copies another filter's settings into this instance in place; a null filter leaves
        /// everything as it was.
        /// </summary>
        public virtual void UpdateFilter(UIPrintStatementsFilter filter)
        {
            if (filter == null)
                return;

            // Suppression is on while the main settings are copied and off again before the custom
            // list values, so only those three assignments can raise their own notifications.
            // IsTemplateUpdated is then set, and a single ToDate notification is raised last.
            SuppressUIPropertyChanged = true;
            Identifiers = filter.Identifiers;
            Card = filter.Card;
            StatementType = filter.StatementType;
            FromDate = filter.FromDate;
            PrintNCopiesOfEach = filter.PrintNCopiesOfEach;
            SelectedFormforCheque = filter.SelectedFormforCheque;
            ToDate = filter.ToDate;
            OnlyIncludeInvoicesToStatementDate = filter.OnlyIncludeInvoicesToStatementDate;
            IncludeCustomersWith0Balances = filter.IncludeCustomersWith0Balances;
            ShowItemisedPaymentDetails = filter.ShowItemisedPaymentDetails;
            AddFinanceCharges = filter.AddFinanceCharges;
            SuppressUIPropertyChanged = false;
            CustomList1Value = filter.CustomList1Value;
            CustomList2Value = filter.CustomList2Value;
            CustomList3Value = filter.CustomList3Value;
            IsTemplateUpdated = true;
            // Raised explicitly because the ToDate assignment above happened while notifications
            // were suppressed.
            InvokeUIPropertyChanged("ToDate");
        }

        public string Identifiers
        {
            get { return _identifiers; }
            set
            {
                // The raw value is compared with the stored, normalised one. So assigning "cba"
                // while "ABC" is stored still runs the normalisation and raises the notification,
                // even though the result is unchanged. A null value throws NullReferenceException
                // at ToUpper.
                if (value == _identifiers)
                    return;

                // Upper-cases with the current culture, drops repeated characters and sorts by
                // character code. Example: "bcaB" becomes "BCAB", the first-seen unique characters
                // B, C, A are kept, and sorting gives "ABC". Characters other than letters are not
                // removed here.
                var uniqueLetters = new List<char>();
                var upper = value.ToUpper();
                for (int i = 0; i < upper.Length; ++i)
                {
                    var c = upper[i];
                    if (!uniqueLetters.Contains(c))
                        uniqueLetters.Add(c);
                }
                uniqueLetters.Sort();

                _identifiers = new string(uniqueLetters.ToArray());
                InvokeUIPropertyChanged("Identifiers");
            }
        }

        /// <summary>
        /// This flag and IncludeCustomersWith0Balances raise no change notification, unlike most
        /// other settings.
        /// </summary>
        public bool OnlyIncludeInvoicesToStatementDate
        {
            get { return _onlyIncludeInvoicesToStatementDate; }
            set { _onlyIncludeInvoicesToStatementDate = value; }
        }

        public bool IncludeCustomersWith0Balances
        {
            get { return _includeCustomersWith0Balances; }
            set { _includeCustomersWith0Balances = value; }
        }

        public UICustomListValue CustomList1Value
        {
            get { return _customList1Value; }
            set
            {
                // An equal value returns before the notification, so reselecting the same custom
                // list value raises nothing; the same holds for the other two lists and Card.
                if (value == _customList1Value) return;
                _customList1Value = value;
                InvokeUIPropertyChanged("CustomList1Value");
            }
        }

        public UICustomListValue CustomList2Value
        {
            get { return _customList2Value; }
            set
            {
                if (value == _customList2Value) return;
                _customList2Value = value;
                InvokeUIPropertyChanged("CustomList2Value");
            }
        }

        public UICustomListValue CustomList3Value
        {
            get { return _customList3Value; }
            set
            {
                if (value == _customList3Value) return;
                _customList3Value = value;
                InvokeUIPropertyChanged("CustomList3Value");
            }
        }

        public int? CardId
        {
            get { return Card == default(UICardLookup) ? null : (int?)Card.Id; }
        }

        public int? CustomListValue1
        {
            get { return CustomList1Value == default(UICustomListValue) ? null : (int?)CustomList1Value.Id; }
        }

        public int? CustomListValue2
        {
            get { return CustomList2Value == default(UICustomListValue) ? null : (int?)CustomList2Value.Id; }
        }

        public UICardLookup Card
        {
            get { return _card; }
            set
            {
                if (value == _card) return;
                _card = value;
                InvokeUIPropertyChanged("Card");
            }
        }

        #region Business Rules

        /// <summary>
        /// Copies the base rules into a new list, or starts an empty one when the base returns
        /// null, then appends the copy-count and identifier rules, each keyed by property name as a
        /// string.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            uiRules = base.ExtendUIRules(uiRules);

            var rules = new List<IUIBusinessRuleDescriptor>();
            if (uiRules != null)
            {
                rules = new List<IUIBusinessRuleDescriptor>(uiRules);
            }

            // Four rules on the copy count, not zero, at most 99, at least 1 and not negative,
            // together admit only 1 to 99.
            IUIBusinessRuleDescriptor businessRuleDescriptor = new UIBusinessRuleDescriptor(
                GetType(),
                "PrintNCopiesOfEach",
                "CommonRules.ShortNotZero",
                "CommonBusinessRules.ShortNotZero",
                new List<RuleParameter>());
            rules.Add(businessRuleDescriptor);

            businessRuleDescriptor = new UIBusinessRuleDescriptor(
                GetType(),
                "PrintNCopiesOfEach",
                "CommonBusinessRules.ShortMaxValue",
                "CommonBusinessRules.ShortMaxValue",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = "99" } });
            rules.Add(businessRuleDescriptor);

            businessRuleDescriptor = new UIBusinessRuleDescriptor(
                     GetType(),
                     "PrintNCopiesOfEach",
                     "CommonBusinessRules.ShortMinValue",
                     "CommonBusinessRules.ShortMinValue",
                     new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = "1" } });
            rules.Add(businessRuleDescriptor);

            businessRuleDescriptor = new UIBusinessRuleDescriptor(
                GetType(),
                "PrintNCopiesOfEach",
                "CommonBusinessRules.ShortNotNegative",
                "CommonBusinessRules.ShortNotNegative",
                new List<RuleParameter> { default(RuleParameter) });
            rules.Add(businessRuleDescriptor);

            // Identifiers is checked against a pattern of up to 26 ASCII letters. That is the
            // largest number of distinct letters the setter can keep once it upper-cases the value
            // and drops repeats.
            rules.Add(new UIBusinessRuleDescriptor
                (
                    GetType(),
                    "Identifiers",
                    "CommonBusinessRules.RegularExpressionMatch",
                    "CommonBusinessRules.RegularExpressionMatch",
                    new List<RuleParameter>
                    {
                        new RuleParameter
                        {
                            Name = string.Empty, // Not needed
                            Value = "[a-zA-Z]{0,26}"
                        }
                    }
                ));
            return rules;
        }

        /// <summary>
        /// Adds date-range results after the base results. Only a Statement-type filter whose
        /// FromDate is after ToDate adds an error on ToDate with StartDateIsGreaterThanEndDate, for
        /// example FromDate on the 10th and ToDate on the 5th. Every other case, including any
        /// non-Statement type, adds one result each for FromDate and ToDate, built with
        /// Severity.Error and no validation code.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var newResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            if (StatementType == StatementTypeFilter.Statement)
            {
                if (FromDate > ToDate)
                    newResults.Add(new UIValidationResult(this, "ToDate", Severity.Error, UIValidationCode.StartDateIsGreaterThanEndDate, null));
                else
                {
                    newResults.Add(new UIValidationResult(this, "FromDate", Severity.Error));
                    newResults.Add(new UIValidationResult(this, "ToDate", Severity.Error));
                }
            }
            else
            {
                newResults.Add(new UIValidationResult(this, "FromDate", Severity.Error));
                newResults.Add(new UIValidationResult(this, "ToDate", Severity.Error));
            }

            return newResults;
        }
        #endregion


        /// <summary>
        /// Lookups become nullable Ids, and StatementType travels as the integer CurrentFilterType.
        /// The copy count, cheque form, finance charges and itemised-payment setting are not
        /// included.
        /// </summary>
        public IStatementSummaryFilter ConvertToDTO()
        {
            return new StatementSummaryDTO
            {
                CardId = CardId,
                CustomListValue1 = CustomListValue1,
                CustomListValue2 = CustomListValue2,
                CustomListValue3 = CustomListValue3,
                FromDate = FromDate,
                Identifiers = Identifiers,
                IncludeCustomersWith0Balances = IncludeCustomersWith0Balances,
                OnlyIncludeInvoicesToStatementDate =
                    OnlyIncludeInvoicesToStatementDate,
                ToDate = ToDate,
                CurrentFilterType = CurrentFilterType,
                IsBlankType = IsBlankType
            };
        }

        /// <summary>
        /// Not set by the constructor, Clone or UpdateFilter; only an outside assignment changes
        /// it, and ConvertToDTO passes it on.
        /// </summary>
        public bool IsBlankType { get; set; }
    }

}
