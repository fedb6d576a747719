/*
 * Holds the criteria for printing or sending receipts, and wraps each matching receipt for a
 * checkable list. The filter raises change notifications from most setters, copies values between
 * instances through Clone and UpdateFilter, adds rule descriptors for the copy count and starting
 * number, and adds cross-field checks for the date and receipt number ranges. ConvertToDTO reduces
 * it to the selection criteria alone. UIPrintReceiptsSummary passes a receipt summary's values
 * through, with ReceiptNumber as its only property that writes back to the wrapped object.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Banking;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Reporting;

namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    public class UIPrintReceiptsFilter : UIObject<IReceiptSummaryFilter>, IReceiptSummaryFilter
    {
        /// <summary>
        /// Backing field for StartingReceiptNumber, whose property, unlike the others here, raises
        /// no change notification.
        /// </summary>
        private int _startingReceiptNumber;
        private bool _unprintedReceiptedOrUnSentOnly;
        private string _receiptNumbersFrom;
        private string _receiptNumbersTo;
        private DateTime? _receiptsDatedFrom;
        private DateTime? _receiptsDatedTo;
        private UIFormTemplateDefinition _selectedFormforReceipt;
        private short _printNCopiesOfEach;

        /// <summary>
        /// Upper bound for StartingReceiptNumber, handed as the text 999999999 to the
        /// IntegerMaxValue rule in ExtendUIRules.
        /// </summary>
        public const int MaxFirstReceiptNumberInPrinter = 999999999;

        /// <summary>
        /// Both defaults go through the setters, and because each differs from its field default (0
        /// and false), each raises a change notification during construction.
        /// </summary>
        public UIPrintReceiptsFilter()
        {
            PrintNCopiesOfEach = 1;
            UnprintedOrUnsentOnly = true;
        }

        /// <summary>
        /// Plain flag with no notification; Clone and UpdateFilter carry it, but ConvertToDTO
        /// leaves it out.
        /// </summary>
        public bool IsPrinting { get; set; }

        public bool UnprintedOrUnsentOnly
        {
            get { return _unprintedReceiptedOrUnSentOnly; }
            set
            {
                if (_unprintedReceiptedOrUnSentOnly != value)
                {
                    _unprintedReceiptedOrUnSentOnly = value;
                    InvokeUIPropertyChanged("UnprintedOrUnsentOnly");
                }
            }
        }

        /// <summary>
        /// Either date may stay null, and a null end skips the ordering check in
        /// ExtendUIValidationResults; the setter itself does not compare the two dates.
        /// </summary>
        public DateTime? ReceiptsDatedFrom
        {
            get { return _receiptsDatedFrom; }
            set
            {
                if (_receiptsDatedFrom != value)
                {
                    _receiptsDatedFrom = value;
                    InvokeUIPropertyChanged("ReceiptsDatedFrom");
                }
            }
        }

        public DateTime? ReceiptsDatedTo
        {
            get { return _receiptsDatedTo; }
            set
            {
                if (_receiptsDatedTo != value)
                {
                    _receiptsDatedTo = value;
                    InvokeUIPropertyChanged("ReceiptsDatedTo");
                }
            }
        }

        /// <summary>
        /// Receipt numbers are kept as strings; the pair is checked as a range by
        /// UIPrintAdvicesFilter.IsValidIdRange during validation.
        /// </summary>
        public string ReceiptNumbersFrom
        {
            get { return _receiptNumbersFrom; }
            set
            {
                if (_receiptNumbersFrom != value)
                {
                    _receiptNumbersFrom = value;
                    InvokeUIPropertyChanged("ReceiptNumbersFrom");
                }
            }
        }

        public string ReceiptNumbersTo
        {
            get { return _receiptNumbersTo; }
            set
            {
                if (_receiptNumbersTo != value)
                {
                    _receiptNumbersTo = value;
                    InvokeUIPropertyChanged("ReceiptNumbersTo");
                }
            }
        }

        /// <summary>
        /// Starts at 1 from the constructor; the rules added in ExtendUIRules name a range of 1
        /// through 99.
        /// </summary>
        public short PrintNCopiesOfEach
        {
            get { return _printNCopiesOfEach; }
            set
            {
                if (_printNCopiesOfEach != value)
                {
                    _printNCopiesOfEach = value;
                    InvokeUIPropertyChanged("PrintNCopiesOfEach");
                }
            }
        }

        public UIFormTemplateDefinition SelectedFormforReceipt
        {
            get { return _selectedFormforReceipt; }
            set
            {
                if (_selectedFormforReceipt != value)
                {
                    _selectedFormforReceipt = value;
                    InvokeUIPropertyChanged("SelectedFormforReceipt");
                }
            }
        }

        /// <summary>
        /// Returns null for a null source. The initializer runs after the constructor, so the clone
        /// first gets the defaults and then each notifying setter fires where the copied value
        /// differs. PrintNCopiesOfEach is not among the copied values, so the clone keeps the
        /// constructor's 1, and SelectedFormforReceipt refers to the same instance as the source's.
        /// </summary>
        public static UIPrintReceiptsFilter Clone(UIPrintReceiptsFilter filter)
        {
            if (filter == null) return null;

            return new UIPrintReceiptsFilter
            {
                ReceiptNumbersFrom = filter.ReceiptNumbersFrom,
                ReceiptNumbersTo = filter.ReceiptNumbersTo,
                ReceiptsDatedFrom = filter.ReceiptsDatedFrom,
                ReceiptsDatedTo = filter.ReceiptsDatedTo,
                SelectedFormforReceipt = filter.SelectedFormforReceipt,
                UnprintedOrUnsentOnly = filter.UnprintedOrUnsentOnly,
                StartingReceiptNumber = filter.StartingReceiptNumber,
                IsPrinting = filter.IsPrinting
            };
        }

        /// <summary>
        /// Copies the same values as Clone into this existing instance; a null source leaves it
        /// untouched, and PrintNCopiesOfEach keeps its current value.
        /// </summary>
        public virtual void UpdateFilter(UIPrintReceiptsFilter filter)
        {
            if (filter == null) return;
            // The flag is set for the whole batch of assignments and cleared before the closing
            // notification call, so these three steps must keep this order.
            SuppressUIPropertyChanged = true;
            ReceiptNumbersFrom = filter.ReceiptNumbersFrom;
            ReceiptNumbersTo = filter.ReceiptNumbersTo;
            ReceiptsDatedFrom = filter.ReceiptsDatedFrom;
            ReceiptsDatedTo = filter.ReceiptsDatedTo;
            SelectedFormforReceipt = filter.SelectedFormforReceipt;
            UnprintedOrUnsentOnly = filter.UnprintedOrUnsentOnly;
            StartingReceiptNumber = filter.StartingReceiptNumber;
            IsPrinting = filter.IsPrinting;
            SuppressUIPropertyChanged = false;
            // Only UnprintedOrUnsentOnly is announced here, even when other copied values changed.
            InvokeUIPropertyChanged("UnprintedOrUnsentOnly");
        }

        /// <summary>
        /// Carries no change notification; ExtendUIRules bounds it from 0 to
        /// MaxFirstReceiptNumberInPrinter.
        /// </summary>
        public int StartingReceiptNumber
        {
            get { return _startingReceiptNumber; }
            set { _startingReceiptNumber = value; }
        }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // The base rules are copied into a fresh list, which stays empty if the base returns
            // null, and then four rules for PrintNCopiesOfEach and three for StartingReceiptNumber
            // are appended.
            uiRules = base.ExtendUIRules(uiRules);
            var usrList = new List<IUIBusinessRuleDescriptor>();
            if (uiRules != null)
            {
                usrList = new List<IUIBusinessRuleDescriptor>(uiRules);
            }
            else
            {
                usrList = new List<IUIBusinessRuleDescriptor>();
            }

            // By their names and parameters the four copy-count rules overlap (not zero, at most
            // 99, at least 1, not negative), together naming 1 through 99, so values such as 0 or
            // 100 fall outside.
            IUIBusinessRuleDescriptor ruleDesriptor = new UIBusinessRuleDescriptor(GetType(),
                "PrintNCopiesOfEach", "CommonRules.ShortNotZero", "CommonBusinessRules.ShortNotZero",
                new List<RuleParameter>());
            usrList.Add(ruleDesriptor);

            ruleDesriptor = new UIBusinessRuleDescriptor(GetType(),
                "PrintNCopiesOfEach", "CommonBusinessRules.ShortMaxValue", "CommonBusinessRules.ShortMaxValue",
                new List<RuleParameter> { new RuleParameter { Name = "", Value = "99" } });
            usrList.Add(ruleDesriptor);

            ruleDesriptor = new UIBusinessRuleDescriptor(GetType(),
                "PrintNCopiesOfEach", "CommonBusinessRules.ShortMinValue", "CommonBusinessRules.ShortMinValue",
                new List<RuleParameter> { new RuleParameter { Name = "", Value = "1" } });
            usrList.Add(ruleDesriptor);

            ruleDesriptor = new UIBusinessRuleDescriptor(GetType(),
                "PrintNCopiesOfEach", "CommonBusinessRules.ShortNotNegative", "CommonBusinessRules.ShortNotNegative",
                new List<RuleParameter> { new RuleParameter() });
            usrList.Add(ruleDesriptor);

            // The three starting-number rules (not negative, at most 999999999, at least 0)
            // together name the range 0 through MaxFirstReceiptNumberInPrinter.
            ruleDesriptor = new UIBusinessRuleDescriptor(GetType(),
                "StartingReceiptNumber", "CommonBusinessRules.IntegerNotNegative", "CommonBusinessRules.IntegerNotNegative",
                new List<RuleParameter> { new RuleParameter() });
            usrList.Add(ruleDesriptor);

            ruleDesriptor = new UIBusinessRuleDescriptor(GetType(),
                "StartingReceiptNumber", "CommonBusinessRules.IntegerMaxValue", "CommonBusinessRules.IntegerMaxValue",
                new List<RuleParameter> { new RuleParameter { Name = "", Value = MaxFirstReceiptNumberInPrinter.ToString() } });
            usrList.Add(ruleDesriptor);

            ruleDesriptor = new UIBusinessRuleDescriptor(GetType(),
                "StartingReceiptNumber", "CommonBusinessRules.IntegerMinValue", "CommonBusinessRules.IntegerMinValue",
                new List<RuleParameter> { new RuleParameter { Name = "", Value = "0" } });
            usrList.Add(ruleDesriptor);

            return usrList;
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            // Each of the two checks below adds results whether it passes or fails: an error on
            // the To property when it fails, or NoError results for both ends when it passes.
            var list = new List<IUIValidationResult>(base.ExtendUIValidationResults(results, wrappedPropertyName));

            // This test runs only when both dates are set; a From on the 10th with a To on the 1st
            // gives InvalidRangeOfDates on ReceiptsDatedTo, while equal dates or a missing end
            // pass.
            if (ReceiptsDatedFrom != null && ReceiptsDatedTo != null && (ReceiptsDatedFrom.Value > ReceiptsDatedTo.Value))
            {
                list.Add(new UIValidationResult(this, "ReceiptsDatedTo", Severity.Error, UIValidationCode.InvalidRangeOfDates));
            }
            else
            {
                list.Add(new UIValidationResult(this, "ReceiptsDatedFrom", Severity.Error, UIValidationCode.NoError));
                list.Add(new UIValidationResult(this, "ReceiptsDatedTo", Severity.Error, UIValidationCode.NoError));
            }

            // The receipt number range check is handed to UIPrintAdvicesFilter.IsValidIdRange, and
            // a failure is reported on ReceiptNumbersTo only.
            if (!UIPrintAdvicesFilter.IsValidIdRange(ReceiptNumbersFrom, ReceiptNumbersTo))
            {
                list.Add(new UIValidationResult(this, "ReceiptNumbersTo", Severity.Error, UIValidationCode.InvalidIdentifiersRangeWithGap));
            }
            else
            {
                list.Add(new UIValidationResult(this, "ReceiptNumbersFrom", Severity.Error, UIValidationCode.NoError));
                list.Add(new UIValidationResult(this, "ReceiptNumbersTo", Severity.Error, UIValidationCode.NoError));
            }

            return list;
        }

        /// <summary>
        /// Builds a new DTO holding only the number range, the date range and the unprinted flag;
        /// the form, copy count, starting number and IsPrinting stay on this object.
        /// </summary>
        public IReceiptSummaryFilter ConvertToDTO()
        {
            return new ReceiptSummaryFilterDTO
                {
                    ReceiptNumbersFrom = ReceiptNumbersFrom,
                    ReceiptNumbersTo = ReceiptNumbersTo,
                    ReceiptsDatedFrom = ReceiptsDatedFrom,
                    ReceiptsDatedTo = ReceiptsDatedTo,
                    UnprintedOrUnsentOnly = UnprintedOrUnsentOnly
                };
        }
    }

    /// <summary>
    /// Passes one receipt summary's values through for a checkable list, with Checked and ReadOnly
    /// kept locally for IUICheckable.
    /// </summary>
    public class UIPrintReceiptsSummary : UIObject<IPrintReceiptsSummary>, IUICheckable
    {
        public UIPrintReceiptsSummary(IPrintReceiptsSummary summary) : base(summary) { }

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        public string Payor
        {
            get { return BusinessObject.Payor; }
        }

        public IUIAmount Amount
        {
            // A new UISummaryAmount is built from the business object's Amount on every read, so
            // callers get a fresh instance each time.
            get { return new UISummaryAmount(this.Context, default(int?), default(decimal?), BusinessObject.Amount, decimal.Zero); }
        }

        /// <summary>
        /// Its setter writes straight through to the wrapped summary, so a change here alters the
        /// business object directly.
        /// </summary>
        public string ReceiptNumber
        {
            get { return BusinessObject.ReceiptNumber; }
            set { BusinessObject.ReceiptNumber = value; }
        }

        public DateTime ReceiptDate
        {
            get { return BusinessObject.ReceiptDate; }
        }

        public PrintingReceiptType ReceiptType
        {
            get { return BusinessObject.ReceiptType; }
        }

        public bool IsBusinessEventAllowChange
        {
            get { return BusinessObject.IsBusinessEventAllowChange; }
        }

        /// <summary>
        /// Plain flags with no change notification.
        /// </summary>
        public bool Checked { get; set; }
        public bool ReadOnly { get; set; }
    }
}
