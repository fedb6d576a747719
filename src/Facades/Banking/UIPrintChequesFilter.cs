/*
 * Holds the options for a print-cheques run: the bank account, cheque type, date range, cheque
 * number range, printed status, copy count, form template and the first cheque number in the
 * printer. Each setter stores its value and raises a property change only when the value differs.
 * Clone copies a filter into a new instance, and UpdateFilter copies one into an existing instance
 * under suppressed notifications. ExtendUIRules declares range rules for the numeric fields and
 * requires an account, while ExtendUIValidationResults adds the checks for zero copies, reversed
 * dates and a reversed cheque range.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.Constants;
    using VALNEVIK.Huxley.API.Services.Core;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.RF.API.FormTemplates;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Framework.BusinessRules;
    using VALNEVIK.Huxley.UI.Model.Caches;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Model.Facades.Conditions;
    using VALNEVIK.Huxley.UI.Model.Facades.Reporting;
    using VALNEVIK.Huxley.UI.Model.Interfaces;
    using VALNEVIK.Huxley.UI.Resources;
    using VALNEVIK.Huxley.Utilities.Validation;
    using System;
    using System.Collections.Generic;

    public class UIPrintChequesFilter : UIObject<IUIPrintChequesFilter>
    {
        /// <summary>
        /// Upper bound passed as text to the IntegerMaxValue rule for FirstChequeNumberInPrinter in
        /// ExtendUIRules.
        /// </summary>
        public const int MaxFirstChequeNumberInPrinter = 99999999;

        private UIAccountLookup _account;

        private int _firstChequeNumberInPrinter;

        private ChequeTypeFilter _chequeType;

        private short _printNCopiesOfEach;

        private bool _selectUnprintedOnly;

        private DateTime? _fromDate;

        private DateTime? _toDate;

        private string _chequeFromId;

        private string _chequeToId;

        private UIFormTemplateDefinition _selectedFormforCheque;

        /// <summary>
        /// Sets the defaults through the setters: no account, first cheque number 0, cheque type
        /// All, one copy, unprinted cheques only, no date bounds and empty cheque number bounds.
        /// SelectedFormforCheque is left null.
        /// </summary>
        public UIPrintChequesFilter()
        {
            this.Account = null;
            this.FirstChequeNumberInPrinter = 0;
            this.ChequeType = ChequeTypeFilter.All;
            // The field starts at 0, so this assignment differs and raises a PrintNCopiesOfEach
            // change. The value 1 matches the minimum given to ShortMinValue in ExtendUIRules.
            this.PrintNCopiesOfEach = 1;
            this.SelectUnprintedOnly = true;
            this.FromDate = null;
            this.ToDate = null;
            this.ChequeFromId = string.Empty;
            this.ChequeToId = string.Empty;
        }

        public UIAccountLookup Account
        {
            get
            {
                return _account;
            }

            set
            {
                // Only a value that differs from the current one is stored and announced. Every
                // other setter in this class follows the same pattern.
                if (_account != value)
                {
                    _account = value;
                    this.InvokeUIPropertyChanged("Account");
                }
            }
        }

        public int? AccountId
        {
            get
            {
                // Null when no account is chosen, otherwise the chosen lookup's Id.
                return (Account != null) ? Account.Id : (int?)null;
            }
        }

        /// <summary>
        /// Declared in ExtendUIRules with a lower bound of 0 and an upper bound of
        /// MaxFirstChequeNumberInPrinter.
        /// </summary>
        public int FirstChequeNumberInPrinter
        {
            get
            {
                return _firstChequeNumberInPrinter;
            }

            set
            {
                if (_firstChequeNumberInPrinter != value)
                {
                    _firstChequeNumberInPrinter = value;
                    this.InvokeUIPropertyChanged("FirstChequeNumberInPrinter");
                }
            }
        }

        public ChequeTypeFilter ChequeType
        {
            get
            {
                return _chequeType;
            }

            set
            {
                if (_chequeType != value)
                {
                    _chequeType = value;
                    this.InvokeUIPropertyChanged("ChequeType");
                }
            }
        }

        /// <summary>
        /// Stored as a short. ExtendUIRules limits it to 1 through 99, and
        /// ExtendUIValidationResults flags 0 separately.
        /// </summary>
        public short PrintNCopiesOfEach
        {
            get
            {
                return _printNCopiesOfEach;
            }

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
            get
            {
                return _selectUnprintedOnly;
            }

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
            get
            {
                return _fromDate;
            }

            set
            {
                // Nullable comparison, so changing from null to a date, or from a date back to
                // null, counts as a change and notifies.
                if (_fromDate != value)
                {
                    _fromDate = value;
                    this.InvokeUIPropertyChanged("FromDate");
                }
            }
        }

        public DateTime? ToDate
        {
            get
            {
                return _toDate;
            }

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
            get
            {
                // A null field reads back as an empty string, so IsValidChequeRange and Clone see
                // empty rather than null for the lower bound.
                return _chequeFromId != null ? _chequeFromId : string.Empty;
            }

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
            get
            {
                // Unlike ChequeFromId, this returns the stored value as is, which can be null
                // after a null assignment. IsValidChequeRange treats null and empty alike.
                return _chequeToId;
            }

            set
            {
                if (_chequeToId != value)
                {
                    _chequeToId = value;
                    this.InvokeUIPropertyChanged("ChequeToId");
                }
            }
        }

        public UIFormTemplateDefinition SelectedFormforCheque
        {
            get
            {
                return this._selectedFormforCheque;
            }

            set
            {
                if (this._selectedFormforCheque != value)
                {
                    this._selectedFormforCheque = value;
                    this.InvokeUIPropertyChanged("SelectedFormForCheque");
                }
            }
        }

        /// <summary>
        /// Returns null for a null source. Otherwise it builds a new filter through its setters
        /// from the source's values. Account and SelectedFormforCheque are reference assignments,
        /// so the clone shares those objects with the source.
        /// </summary>
        public static UIPrintChequesFilter Clone(UIPrintChequesFilter filter)
        {
            if (filter == null)
            {
                return null;
            }

            return new UIPrintChequesFilter
            {
                Account = filter.Account,
                ChequeFromId = filter.ChequeFromId,
                ChequeToId = filter.ChequeToId,
                ChequeType = filter.ChequeType,
                FirstChequeNumberInPrinter = filter.FirstChequeNumberInPrinter,
                FromDate = filter.FromDate,
                PrintNCopiesOfEach = filter.PrintNCopiesOfEach,
                SelectedFormforCheque = filter.SelectedFormforCheque,
                SelectUnprintedOnly = filter.SelectUnprintedOnly,
                ToDate = filter.ToDate
            };
        }

        /// <summary>
        /// Copies every value from another filter into this one in place. A null filter leaves this
        /// one unchanged and raises nothing.
        /// </summary>
        public virtual void UpdateFilter(UIPrintChequesFilter filter)
        {
            if (filter == null)
            {
                return;
            }

            // Set around the ten assignments, so the change notifications from each setter are
            // made under suppression rather than going out one by one.
            this.SuppressUIPropertyChanged = true;

            // Assign all property values
            this.Account = filter.Account;
            this.ChequeFromId = filter.ChequeFromId;
            this.ChequeToId = filter.ChequeToId;
            this.ChequeType = filter.ChequeType;
            this.FirstChequeNumberInPrinter = filter.FirstChequeNumberInPrinter;
            this.FromDate = filter.FromDate;
            this.PrintNCopiesOfEach = filter.PrintNCopiesOfEach;
            this.SelectedFormforCheque = filter.SelectedFormforCheque;
            this.SelectUnprintedOnly = filter.SelectUnprintedOnly;
            this.ToDate = filter.ToDate;

            // The flag is cleared before the single ToDate notification that follows, which is the
            // one change raised for the whole copy.
            this.SuppressUIPropertyChanged = false;

            // Send out an update after the update is complete.
            this.InvokeUIPropertyChanged("ToDate");
        }

        /// <summary>
        /// Specifies UI validation rules.
        /// </summary>
        /// <param name="uiRules">The initial collection of rule descriptors.</param>
        /// <returns>
        /// A collection of <see cref="UIBusinessRuleDescriptor"/> objects that completely describe the rule set
        /// that this class enforces.
        /// </returns>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(
            IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // Copies the base class rules into a new list, or starts empty if the base returns
            // null. The rules added below are therefore appended after the inherited ones.
            uiRules = base.ExtendUIRules(uiRules);
            var uiRuleList = new List<IUIBusinessRuleDescriptor>();
            if (uiRules != null)
            {
                uiRuleList = new List<IUIBusinessRuleDescriptor>(uiRules);
            }

            // PrintNCopiesOfEach gets four rules: not zero, at most 99, at least 1 and not
            // negative. Each limit is passed as a string parameter with an empty name.
            IUIBusinessRuleDescriptor rule =
                new UIBusinessRuleDescriptor(
                    this.GetType(),
                    "PrintNCopiesOfEach",
                    "CommonRules.ShortNotZero",
                    "CommonBusinessRules.ShortNotZero",
                    new List<RuleParameter>());
            uiRuleList.Add(rule);

            rule = new UIBusinessRuleDescriptor(
                this.GetType(),
                "PrintNCopiesOfEach",
                "CommonBusinessRules.ShortMaxValue",
                "CommonBusinessRules.ShortMaxValue",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = "99" } });
            uiRuleList.Add(rule);

            rule = new UIBusinessRuleDescriptor(
                this.GetType(),
                "PrintNCopiesOfEach",
                "CommonBusinessRules.ShortMinValue",
                "CommonBusinessRules.ShortMinValue",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = "1" } });
            uiRuleList.Add(rule);
            uiRuleList.Add(
                new UIBusinessRuleDescriptor(
                    this.GetType(),
                    "PrintNCopiesOfEach",
                    "CommonBusinessRules.ShortNotNegative",
                    "CommonBusinessRules.ShortNotNegative",
                    new List<RuleParameter> { default(RuleParameter) }));
            // FirstChequeNumberInPrinter is bounded by a not-negative rule, a maximum of
            // MaxFirstChequeNumberInPrinter and a minimum of 0.
            uiRuleList.Add(
                new UIBusinessRuleDescriptor(
                    this.GetType(),
                    "FirstChequeNumberInPrinter",
                    "CommonBusinessRules.IntegerNotNegative",
                    "CommonBusinessRules.IntegerNotNegative",
                    new List<RuleParameter> { default(RuleParameter) }));
            // Declares Account as a required reference through the ForeignKeyRequired rule.
            uiRuleList.Add(
                new UIBusinessRuleDescriptor(
                    this.GetType(),
                    "Account",
                    "CommonBusinessRules.ForeignKeyRequired",
                    "CommonBusinessRules.ForeignKeyRequired",
                    new List<RuleParameter> { default(RuleParameter) }));
            // The bound is taken from the constant as text, so changing
            // MaxFirstChequeNumberInPrinter changes this rule as well.
            uiRuleList.Add(
                new UIBusinessRuleDescriptor(
                    this.GetType(),
                    "FirstChequeNumberInPrinter",
                    "CommonBusinessRules.IntegerMaxValue",
                    "CommonBusinessRules.IntegerMaxValue",
                    new List<RuleParameter>
                    {
                        new RuleParameter { Name = string.Empty, Value = MaxFirstChequeNumberInPrinter.ToString() }
                    }));
            rule = new UIBusinessRuleDescriptor(
                this.GetType(),
                "FirstChequeNumberInPrinter",
                "CommonBusinessRules.IntegerMinValue",
                "CommonBusinessRules.IntegerMinValue",
                new List<RuleParameter> { new RuleParameter { Name = string.Empty, Value = "0" } });
            uiRuleList.Add(rule);
            return uiRuleList;
        }

        /// <summary>
        /// Extends the results of UI validation with error constructed with the context of the associated view.
        /// </summary>
        /// <param name="results">A list of validation results.</param>
        /// <param name="wrappedPropertyName">
        /// The name of the property whose value has been changed if any. If empty, then UI validation against all
        /// properties will be executed.
        /// </param>
        /// <returns>A list of UI validation results that this UI object requires.</returns>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(
            List<IUIValidationResult> results,
            string wrappedPropertyName)
        {
            // Starts with a copy of the base results and then adds results for three checks. Each
            // check reports either an error code or UIValidationCode.None for the properties
            // involved, so a result is produced whether or not the check fails.
            var extentResults = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));
            
            //PrintNCopiesOfEach cannot be 0
            if (this.PrintNCopiesOfEach == 0)
            {
                // Zero copies gives ProperyValueMustBeGreaterThanZero on PrintNCopiesOfEach. Any
                // other value, including a negative one, gives code None here and is left to the
                // declared rules.
                extentResults.Add(
                    new UIValidationResult(
                        this, 
                        "PrintNCopiesOfEach", 
                        Severity.Error, 
                        UIValidationCode.ProperyValueMustBeGreaterThanZero, 
                        null, 
                        UIViewType.Unspecified));
            }
            else
            {
                extentResults.Add(
                    new UIValidationResult(
                        this, 
                        "PrintNCopiesOfEach", 
                        Severity.Error, 
                        UIValidationCode.None, 
                        null, 
                        UIViewType.Unspecified));
            }

            // The dates are read once into locals and compared only when both are set, so a range
            // with one open end never raises this error.
            DateTime? from = this.FromDate;
            DateTime? to = this.ToDate;

            //FromDate cannot be greater than ToDate
            if (from != null && to != null && from > to)
            {
                // A FromDate later than ToDate puts the error on ToDate alone. When the range
                // passes, FromDate and ToDate each get code None.
                extentResults.Add(
                        new UIValidationResult(
                            this,                            
                            "ToDate",
                            Severity.Error,
                            UIValidationCode.FromDateCannotBeGreaterThanToDate,
                            null,
                            UIViewType.Unspecified));
            }
            else
            {
                extentResults.Add(
                        new UIValidationResult(
                            this,
                            "FromDate",
                            Severity.Error,
                            UIValidationCode.None,
                            null,
                            UIViewType.Unspecified));
                extentResults.Add(
                        new UIValidationResult(
                            this,                            
                            "ToDate",
                            Severity.Error,
                            UIValidationCode.None,
                            null,
                            UIViewType.Unspecified));
            }

            // A reversed cheque range is reported on ChequeToId only. A valid one reports None on
            // both ChequeFromId and ChequeToId.
            if (!this.IsValidChequeRange())
            {
                extentResults.Add(
                    new UIValidationResult(
                        this,                            
                        "ChequeToId",
                        Severity.Error,
                        UIValidationCode.CheckNoToIsLessThanCheckNoFrom,
                        null,
                        UIViewType.Unspecified));
            }
            else
            {
                extentResults.Add(
                        new UIValidationResult(
                            this,                            
                            "ChequeFromId",
                            Severity.Error,
                            UIValidationCode.None,
                            null,
                            UIViewType.Unspecified));
                extentResults.Add(
                        new UIValidationResult(
                            this,                            
                            "ChequeToId",
                            Severity.Error,
                            UIValidationCode.None,
                            null,
                            UIViewType.Unspecified));
            }

            return extentResults;
        }

        /// <summary>
        /// Returns false only when both bounds are given and the From bound is above the To bound.
        /// Every other case returns true.
        /// </summary>
        private bool IsValidChequeRange()
        {
            var from = this.ChequeFromId;
            var to = this.ChequeToId;
            decimal checkTo = 0;
            decimal checkFrom = 0;
            
            if (string.IsNullOrEmpty(to) && string.IsNullOrEmpty(from))
            {
                return true;
            }

            // Exactly one bound given counts as valid, so an open-ended range is never an error.
            if ((string.IsNullOrEmpty(to) && !string.IsNullOrEmpty(from)) || (!string.IsNullOrEmpty(to) && string.IsNullOrEmpty(from)))
            {
                return true;
            }
            
            // When both bounds parse as decimals they are compared as numbers. For example, From 9
            // and To 10 is valid even though the text 9 sorts after 10.
            if (decimal.TryParse(to, out checkTo) && decimal.TryParse(from, out checkFrom))
            {
                // Number format, compare as Decimals
                if (checkTo < checkFrom)
                {
                    return false;
                }

                return true;
            }

            // Bounds that are not both numeric are compared as culture-sensitive strings. For
            // example, From A9 To A10 fails because A10 sorts before A9.
            if (string.Compare(from, to) > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the lookup field directly, so unlike the Account setter it raises no Account
        /// change. The account argument must not be null, because its AccountId is read at once.
        /// </summary>
        public void SetAccount(IUIDefaultAccount account)
        {
            this._account = this.BuildLookup<UIAccountLookup, IAccountLookup>(account.AccountId);
        }
    }
}
