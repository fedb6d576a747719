/*
 * Presents a PaymentScheduleEditData to the UI as an invoice's payment schedules. It holds
 * invoice-level fields and a lazily built BindingList of UIPaymentScheduleRow wrappers. The list
 * also derives summary values from the rows: count, total allocated, percentage, difference and
 * error text. Add and remove calls change the business object's Schedules list and, once it has
 * been built, the binding list at the same index, so the two must stay in the same order. Each
 * change ends in RefreshSummary, which raises a change for "Schedules", the name the summary
 * properties list in their DependsOn attributes. Rows read PaymentType, InvoiceTotal,
 * SelectedPreset and their sibling rows back from this object, so list and rows share state in
 * both directions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPaymentScheduleList : UIObject<PaymentScheduleEditData>
    {
        /// <summary>
        /// Null until Schedules is first read. InitializeSchedules sets it back to null so the next
        /// read wraps the new schedules.
        /// </summary>
        private BindingList<UIPaymentScheduleRow> _scheduleBindingList;
        /// <summary>
        /// Null means no preset. RemoveSchedule sets a standard count (2, 3, 4 or 6) or -1. Rows
        /// set -1 whenever the user edits an amount.
        /// </summary>
        private int? _selectedPreset;

        public UIPaymentScheduleList(PaymentScheduleEditData data) : base(data)
        {
        }

        public BindingList<UIPaymentScheduleRow> Schedules
        {
            get
            {
                // Built once from the business object's current schedules. Later additions go
                // through AddSchedule, which appends to both lists instead of rebuilding.
                if (_scheduleBindingList == null)
                {
                    var scheduleRows = BusinessObject.Schedules
                        .Select(schedule => new UIPaymentScheduleRow(this, schedule))
                        .ToList();
                    _scheduleBindingList = new BindingList<UIPaymentScheduleRow>(scheduleRows);
                    // Any add, remove or item change reported by the binding list refreshes the
                    // summary.
                    _scheduleBindingList.ListChanged += ScheduleBindingList_ListChanged;
                }

                return _scheduleBindingList;
            }
        }

        public InvoicePaymentScheduleType PaymentType
        {
            get { return BusinessObject.PaymentType; }
            set
            {
                if (BusinessObject.PaymentType == value)
                {
                    return;
                }

                BusinessObject.PaymentType = value;
                // Reading Schedules here builds the wrappers if needed. Each row then clears its
                // typed percentage and, when leaving Percentage, rounds its stored amount to
                // cents.
                foreach (var schedule in Schedules)
                {
                    schedule.Type = value;
                }

                InvokeBindingPropertyChanged("PaymentType");
                RefreshSummary();
            }
        }

        public decimal InvoiceTotal
        {
            get { return BusinessObject.InvoiceTotal; }
            set
            {
                if (BusinessObject.InvoiceTotal == value) return;

                BusinessObject.InvoiceTotal = value;
                InvokeBindingPropertyChanged("InvoiceTotal");
                RefreshSummary();
            }
        }

        public DateTime InvoiceOccurredDate
        {
            get { return BusinessObject.InvoiceOccurredDate; }
            set
            {
                if (BusinessObject.InvoiceOccurredDate == value) return;

                BusinessObject.InvoiceOccurredDate = value;
                InvokeBindingPropertyChanged("InvoiceOccurredDate");
            }
        }

        public DateTime InvoiceDueDate
        {
            get { return BusinessObject.InvoiceDueDate; }
            set
            {
                if (BusinessObject.InvoiceDueDate == value) return;

                BusinessObject.InvoiceDueDate = value;
                InvokeBindingPropertyChanged("InvoiceDueDate");
            }
        }

        public TermsPaymentType? InvoiceTermsPaymentType
        {
            get { return BusinessObject.InvoiceTermsPaymentType; }
            set
            {
                if (BusinessObject.InvoiceTermsPaymentType == value) return;

                BusinessObject.InvoiceTermsPaymentType = value;
                InvokeBindingPropertyChanged("InvoiceTermsPaymentType");
                // The derived caption and tooltip change with the terms, so their notifications
                // are raised here as well.
                InvokeBindingPropertyChanged("IsPrepaidOrCod");
                InvokeBindingPropertyChanged("DueDateHeaderCaption");
                InvokeBindingPropertyChanged("DueDateHeaderToolTip");
            }
        }

        [DependsOn("InvoiceTermsPaymentType")]
        public bool IsPrepaidOrCod
        {
            // Null terms count as neither, giving the starred caption and the tooltip.
            get { return InvoiceTermsPaymentType == TermsPaymentType.Cod || InvoiceTermsPaymentType == TermsPaymentType.Prepaid; }
        }

        [DependsOn("IsPrepaidOrCod")]
        public string DueDateHeaderCaption
        {
            get { return IsPrepaidOrCod ? "Due date" : "Due date*"; }
        }

        [DependsOn("IsPrepaidOrCod")]
        public string DueDateHeaderToolTip
        {
            get { return IsPrepaidOrCod ? null : Languages.PartPayment_FinalPaymentDueDate_ToolTip; }
        }

        [DependsOn("Schedules")]
        [DependsOn("InvoiceTotal")]
        [DependsOn("PaymentType")]
        public bool HasReceivableAmountPrecisionErrors => Schedules.Any(schedule => schedule.HasMinimumPrecisionViolation);

        [DependsOn("Schedules")]
        [DependsOn("InvoiceDueDate")]
        public bool HasDueDateErrors => Schedules.Any(r => !string.IsNullOrWhiteSpace(((IDataErrorInfo)r)["DueDate"]));

        /// <summary>
        /// Returns the first user-facing blocking validation message for the UI (amount precision, totals, or due dates).
        /// </summary>
        public string GetBlockingValidationMessage()
        {
            // Order decides which message wins: amount precision, then unbalanced total, then due
            // dates. Empty string means nothing blocks.
            if (HasReceivableAmountPrecisionErrors)
                return Schedules.Select(schedule => ((IDataErrorInfo)schedule)["ReceivableAmountDisplayValue"])
                    .FirstOrDefault(message => !string.IsNullOrWhiteSpace(message)) ?? string.Empty;
            if (!IsTotalAllocatedValid)
                return TotalAllocatedErrorMessage;
            if (HasDueDateErrors)
                return Schedules.Select(schedule => ((IDataErrorInfo)schedule)["DueDate"])
                    .FirstOrDefault(message => !string.IsNullOrWhiteSpace(message)) ?? string.Empty;
            return string.Empty;
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var builtInResults = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();
            // Adds one list-level error alongside the row errors, passing the 0.01 minimum as the
            // message argument.
            if (ExtendUIValidationResultsShouldValidateProperty(wrappedPropertyName, nameof(Schedules)) && HasReceivableAmountPrecisionErrors)
            {
                builtInResults.Add(new UIValidationResult(this,
                    nameof(UIPaymentScheduleRow.ReceivableAmountDisplayValue),
                    Severity.Error,
                    UIValidationCode.PaymentSchedule_ReceivableAmountBelowMinimumPrecision,
                    new object[] { UIPaymentScheduleRow.MinimumReceivableAmount },
                    UIViewType.ScreenPart));
            }

            return builtInResults;
        }

        /// <summary>
        /// Re-runs due date validation for all rows, including when a cell was never edited after rows were added.
        /// </summary>
        public void ValidateDueDates()
        {
            // An empty list returns without raising a summary change.
            if (Schedules == null || Schedules.Count == 0)
            {
                return;
            }

            foreach (var row in Schedules)
            {
                // A row's due-date error depends on its siblings, so each row re-raises DueDate to
                // make bound views ask the error indexer again.
                row.RefreshDueDateValidation();
            }

            RefreshSummary();
        }

        public void InitializeSchedules(IList<IInvoicePaymentSchedule> schedules)
        {
            // Unhooks the old binding list so its later events no longer refresh this object.
            DetachScheduleBindingList();
            // Copies into a new list, so later adds and removes here do not alter the caller's
            // list.
            BusinessObject.Schedules = schedules.ToList();
            _scheduleBindingList = null; // trigger fresh wrap on next get
            RefreshSummary();
        }

        /// <summary>Returns a copy of all schedules.</summary>
        public IList<IInvoicePaymentSchedule> GetSchedulesToReturn()
        {
            // Only the list is new; the schedule objects are shared with this editor.
            return BusinessObject.Schedules.ToList();
        }

        public void AddSchedule(IInvoicePaymentSchedule schedule)
        {
            if (schedule == null)
            {
                return;
            }

            // InstallmentNumber is left as given. When the binding list exists, its Add raises
            // ListChanged, which refreshes once before the explicit refresh below.
            BusinessObject.Schedules.Add(schedule);
            if (_scheduleBindingList != null)
            {
                _scheduleBindingList.Add(new UIPaymentScheduleRow(this, schedule));
            }

            RefreshSummary();
        }

        public override void Cleanup()
        {
            // Unhooked before base cleanup; the field itself keeps its reference.
            DetachScheduleBindingList();
            base.Cleanup();
        }

        [DependsOn("Schedules")]
        public int ScheduleCount => Schedules.Count;

        [DependsOn("Schedules")]
        [DependsOn("InvoiceTotal")]
        public decimal TotalAllocated => Schedules.Sum(s => s.ReceivableAmount);

        [DependsOn("TotalAllocated")]
        [DependsOn("InvoiceTotal")]
        public decimal AllocationDifference => TotalAllocated - InvoiceTotal;

        [DependsOn("AllocationDifference")]
        public bool IsTotalAllocatedValid => AllocationDifference == 0m;

        [DependsOn("IsTotalAllocatedValid")]
        public string TotalAllocatedErrorMessage
        {
            get
            {
                if (IsTotalAllocatedValid)
                {
                    return string.Empty;
                }

                var difference = AllocationDifference;
                // "C" formats with the current culture's currency settings.
                var amount = Math.Abs(difference).ToString("C");
                // A positive difference means over-allocated. Total 100 with 120 allocated asks to
                // reduce payments by 20.
                return difference > 0m
                    ? $"Total amount allocated must equal the invoice total. Reduce payments by {amount}."
                    : $"Total amount allocated must equal the invoice total. Increase payments by {amount}.";
            }
        }

        [DependsOn("TotalAllocated")]
        [DependsOn("InvoiceTotal")]
        public decimal TotalAllocatedPercentage
        {
            get
            {
                // A zero total returns 0 rather than dividing by zero.
                if (InvoiceTotal == 0m) return 0m;
                // Gives one decimal place: scale by 1000, round away from zero, divide by 10.
                // Allocated 66.666 of 100 gives 666.66, then 667, then 66.7.
                return Math.Round(TotalAllocated * 1000m / InvoiceTotal, 0, MidpointRounding.AwayFromZero) / 10m;
            }
        }

        [DependsOn("PaymentType")]
        [DependsOn("TotalAllocated")]
        [DependsOn("TotalAllocatedPercentage")]
        public string AllocationDisplay
        {
            get
            {
                // Only Percentage type shows a percent; all other types show currency.
                return PaymentType == InvoicePaymentScheduleType.Percentage
                    ? TotalAllocatedPercentage.ToString("0.0") + "%"
                    : TotalAllocated.ToString("C");
            }
        }

        /// <summary>
        /// Currency display of the invoice total only — not the same as <see cref="AmountAllocatedDisplay"/> (sum of receivables).
        /// </summary>
        [DependsOn("InvoiceTotal")]
        public string InvoiceTotalDisplay => InvoiceTotal.ToString("C");

        /// <summary>
        /// Amount allocated summary; same as <see cref="AllocationDisplay"/>.
        /// </summary>
        [DependsOn("AllocationDisplay")]
        public string AmountAllocatedDisplay => AllocationDisplay;

        [DependsOn("ScheduleCount")]
        public string NumberOfPaymentsDisplay => ScheduleCount.ToString();

        public int? SelectedPreset
        {
            get { return _selectedPreset; }
            set
            {
                if (_selectedPreset == value) return;
                _selectedPreset = value;
                OnPropertyChanged(nameof(SelectedPreset));
            }
        }

        public void SetSelectedPreset(int? count)
        {
            SelectedPreset = count;
        }

        public void RemoveSchedule(int index)
        {
            if (index < 0 || index >= BusinessObject.Schedules.Count) return;

            BusinessObject.Schedules.RemoveAt(index);
            if (_scheduleBindingList != null && index < _scheduleBindingList.Count)
            {
                _scheduleBindingList.RemoveAt(index);
            }

            // Renumber remaining
            for (int i = 0; i < BusinessObject.Schedules.Count; i++)
            {
                BusinessObject.Schedules[i].InstallmentNumber = i + 1;
                if (_scheduleBindingList != null && i < _scheduleBindingList.Count)
                {
                    _scheduleBindingList[i].InstallmentNumber = i + 1;
                }
            }

            // After removal, check if remaining count still matches a standard preset; otherwise Custom.
            var count = BusinessObject.Schedules.Count;
            // Leaving 4 gives preset 4, leaving 5 gives -1 and leaving none gives null. This
            // overwrites any earlier value, including a -1 set by manual edits.
            SelectedPreset = count > 0 ? (IsStandardPreset(count) ? (int?)count : -1) : null;

            RefreshSummary();
        }

        private void RefreshSummary()
        {
            // Only "Schedules" is raised here. The summary properties reach it through their
            // DependsOn chains.
            OnPropertyChanged(nameof(Schedules));
        }

        private void ScheduleBindingList_ListChanged(object sender, ListChangedEventArgs e)
        {
            RefreshSummary();
        }

        private void DetachScheduleBindingList()
        {
            if (_scheduleBindingList == null)
            {
                return;
            }

            // The field is not cleared here; InitializeSchedules clears it itself.
            _scheduleBindingList.ListChanged -= ScheduleBindingList_ListChanged;
        }

        private static bool IsStandardPreset(int count)
        {
            // Only 2, 3, 4 and 6 count as standard preset sizes.
            return count == 2 || count == 3 || count == 4 || count == 6;
        }
    }
}
