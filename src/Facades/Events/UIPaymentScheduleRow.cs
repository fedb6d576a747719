/*
 * Wraps one IInvoicePaymentSchedule as an editable grid row. It converts between the stored
 * receivable amount and what the user sees. In the owner's Percentage mode that is a one-decimal
 * percentage of the invoice total; otherwise it is the amount rounded to cents. The row reads
 * PaymentType, InvoiceTotal, SelectedPreset and its sibling rows from its owning
 * UIPaymentScheduleList, and every amount edit marks the owner's preset as custom (-1). Through
 * IDataErrorInfo, bound grids get per-column errors: amounts under one cent, an unbalanced list
 * total, a missing final due date, or a due date not after the previous one.
 */
using System;
using System.ComponentModel;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public sealed class UIPaymentScheduleRow : UIEntity<IInvoicePaymentSchedule>, IDataErrorInfo
    {
        /// <summary>
        /// Smallest amount magnitude accepted. The list also passes it as the argument of its own
        /// validation message.
        /// </summary>
        internal static readonly decimal MinimumReceivableAmount = 0.01m;
        private readonly UIPaymentScheduleList _owner;
        /// <summary>
        /// Keeps the percentage exactly as typed so the display does not snap to the recomputed,
        /// rounded value. Cleared by any direct amount edit and when the type leaves Percentage.
        /// </summary>
        private decimal? _editedPercentageDisplayValue;

        public UIPaymentScheduleRow(UIPaymentScheduleList owner, IInvoicePaymentSchedule schedule) : base(schedule ?? throw new ArgumentNullException(nameof(schedule)))
        {
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
        }

        public int InstallmentNumber
        {
            get { return BusinessObject.InstallmentNumber; }
            set
            {
                if (BusinessObject.InstallmentNumber == value) return;
                BusinessObject.InstallmentNumber = value;
                InvokeBindingPropertyChanged("InstallmentNumber");
            }
        }

        public string Description
        {
            get { return BusinessObject.Description; }
            set
            {
                if (BusinessObject.Description == value) return;
                BusinessObject.Description = value;
                InvokeBindingPropertyChanged("Description");
            }
        }

        public InvoicePaymentScheduleType Type
        {
            get { return BusinessObject.Type; }
            set
            {
                if (BusinessObject.Type == value) return;
                BusinessObject.Type = value;

                // Amounts computed from percentages may carry extra decimals, so leaving
                // Percentage rounds them to cents: 33.3333 becomes 33.33.
                if (value != InvoicePaymentScheduleType.Percentage)
                {
                    _editedPercentageDisplayValue = null;

                    var rounded = Math.Round(BusinessObject.ReceivableAmount, 2, MidpointRounding.AwayFromZero);
                    if (BusinessObject.ReceivableAmount != rounded)
                    {
                        BusinessObject.ReceivableAmount = rounded;
                        InvokeBindingPropertyChanged("ReceivableAmount");
                    }
                }

                InvokeBindingPropertyChanged("Type");
                // Display is always re-raised because its meaning follows the type.
                InvokeBindingPropertyChanged("ReceivableAmountDisplayValue");
            }
        }

        /// <summary>
        /// Underlying receivable amount — for Percentage type, stored as amount but displayed as percentage.
        /// </summary>
        public decimal ReceivableAmount
        {
            get { return BusinessObject.ReceivableAmount; }
            set
            {
                // Captured before clearing so a no-op set still redraws the display when a typed
                // percentage was being shown.
                var hadEditedPercentageDisplayValue = _editedPercentageDisplayValue.HasValue;
                _editedPercentageDisplayValue = null;

                // Any direct amount edit turns the preset into custom, even when the value ends up
                // unchanged.
                if (_owner.SelectedPreset.HasValue)
                {
                    _owner.SetSelectedPreset(-1);
                }

                // Follows the owner's PaymentType, not this row's Type. Percentage mode keeps full
                // precision.
                if (_owner.PaymentType != InvoicePaymentScheduleType.Percentage)
                {
                    value = Math.Round(value, 2, MidpointRounding.AwayFromZero);
                }

                // Compared after rounding: stored 10.00 and input 10.004 are equal, so nothing
                // changes.
                if (BusinessObject.ReceivableAmount == value)
                {
                    if (hadEditedPercentageDisplayValue)
                    {
                        InvokeBindingPropertyChanged("ReceivableAmountDisplayValue");
                    }

                    return;
                }

                BusinessObject.ReceivableAmount = value;

                InvokeBindingPropertyChanged("ReceivableAmount");
                InvokeBindingPropertyChanged("ReceivableAmountDisplayValue");
            }
        }

        /// <summary>
        /// For Percentage type, returns the percentage value (0–100) of the invoice total.
        /// For monetary types, returns the signed receivable amount (same as stored receivable — may be negative on refunds).
        /// </summary>
        public decimal ReceivableAmountDisplayValue
        {
            get
            {
                if (_owner.PaymentType == InvoicePaymentScheduleType.Percentage)
                {
                    if (_editedPercentageDisplayValue.HasValue)
                    {
                        return _editedPercentageDisplayValue.Value;
                    }

                    if (_owner.InvoiceTotal == 0m) return 0m;
                    // Amount 33.333 of total 100 gives 33.333, shown as 33.3.
                    var pct = BusinessObject.ReceivableAmount * 100m / _owner.InvoiceTotal;
                    return Math.Round(pct, 1, MidpointRounding.AwayFromZero);
                }

                // Shows cents even when the stored amount carries more digits.
                return Math.Round(BusinessObject.ReceivableAmount, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                if (_owner.PaymentType == InvoicePaymentScheduleType.Percentage)
                {
                    // Cached so the grid shows the typed value, such as 33.33, rather than the
                    // one-decimal recomputation.
                    _editedPercentageDisplayValue = value;

                    if (_owner.SelectedPreset.HasValue)
                    {
                        _owner.SetSelectedPreset(-1);
                    }

                    // Total 250 at 40 gives 100. No rounding is applied here, and a zero total
                    // gives an amount of 0.
                    var newAmount = _owner.InvoiceTotal * value / 100m;
                    if (BusinessObject.ReceivableAmount != newAmount)
                    {
                        BusinessObject.ReceivableAmount = newAmount;
                        InvokeBindingPropertyChanged("ReceivableAmount");
                    }
                    // Always raised so the binding picks up the cached typed value.
                    InvokeBindingPropertyChanged("ReceivableAmountDisplayValue");
                    return;
                }

                _editedPercentageDisplayValue = null;

                if (_owner.SelectedPreset.HasValue)
                {
                    _owner.SetSelectedPreset(-1);
                }

                value = Math.Round(value, 2, MidpointRounding.AwayFromZero);

                if (BusinessObject.ReceivableAmount != value)
                {
                    BusinessObject.ReceivableAmount = value;
                    InvokeBindingPropertyChanged("ReceivableAmount");
                }
                InvokeBindingPropertyChanged("ReceivableAmountDisplayValue");
            }
        }

        /// <summary>
        /// Money mode tests the rounded display, so a stored 0.004 shows 0.00 and is a violation.
        /// Percentage mode tests the stored amount, and only when the total is positive. Zero
        /// amounts violate in both modes.
        /// </summary>
        internal bool HasMinimumPrecisionViolation =>
            _owner != null &&
            (_owner.PaymentType != InvoicePaymentScheduleType.Percentage
                ? Math.Abs(ReceivableAmountDisplayValue) < MinimumReceivableAmount
                : _owner.InvoiceTotal > 0m && Math.Abs(BusinessObject.ReceivableAmount) < MinimumReceivableAmount);

        /// <summary>
        /// Refreshes cross-row due date validation after the owning list can see all rows.
        /// </summary>
        public void RefreshDueDateValidation()
        {
            // Lets a row revalidate after its siblings change, since its due-date error depends on
            // the other rows.
            InvokeBindingPropertyChanged("DueDate");
        }

        public DateTime? DueDate
        {
            get { return BusinessObject.DueDate; }
            set
            {
                if (BusinessObject.DueDate == value) return;
                BusinessObject.DueDate = value;
                InvokeBindingPropertyChanged("DueDate");
            }
        }

        string IDataErrorInfo.Error
        {
            // All errors are reported per column; there is no object-level error.
            get { return string.Empty; }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (columnName == "DueDate")
                {
                    return GetDueDateErrorMessage();
                }

                if (columnName != "ReceivableAmount" &&
                    columnName != nameof(ReceivableAmountDisplayValue))
                {
                    return string.Empty;
                }

                // The precision error takes priority. When the list total is off, every row's
                // amount column shows the same mismatch text.
                if (HasMinimumPrecisionViolation)
                {
                    return string.Format(
                        Languages.Enum_UIValidationCode_PaymentSchedule_ReceivableAmountBelowMinimumPrecision,
                        "payment amount",
                        MinimumReceivableAmount);
                }

                if (!_owner.IsTotalAllocatedValid)
                {
                    return _owner.TotalAllocatedErrorMessage;
                }

                return string.Empty;
            }
        }

        private string GetDueDateErrorMessage()
        {
            // Reading Schedules here builds the owner's row wrappers if they do not exist yet.
            if (_owner?.Schedules == null || _owner.Schedules.Count == 0)
            {
                return string.Empty;
            }

            // A final due date is required only when terms are set and are neither COD nor
            // Prepaid.
            if (_owner.InvoiceTermsPaymentType.HasValue && !_owner.IsPrepaidOrCod)
            {
                // The final row is the one with the highest InstallmentNumber. Rows are matched by
                // number, so rows sharing that number would all get this error.
                var finalScheduleRow = _owner.Schedules.OrderBy(r => r.InstallmentNumber).LastOrDefault();

                if (finalScheduleRow != null && finalScheduleRow.InstallmentNumber == InstallmentNumber && !DueDate.HasValue)
                {
                    return "Enter a date for the final payment";
                }
            }

            // Rows without a date are skipped and do not reset the previous date; only the date
            // part is compared. With row 1 on day 10, row 2 empty and row 3 on day 10, row 3 is
            // flagged.
            DateTime? previousDueDate = null;
            foreach (var row in _owner.Schedules.OrderBy(r => r.InstallmentNumber))
            {
                var currentDueDate = row.DueDate;
                if (!currentDueDate.HasValue)
                {
                    continue;
                }

                var normalizedDueDate = currentDueDate.Value.Date;
                if (previousDueDate.HasValue && normalizedDueDate <= previousDueDate.Value.Date)
                {
                    if (row.InstallmentNumber == InstallmentNumber)
                    {
                        return "Due date must be later than the previous due date.";
                    }
                }

                // Updated even after a violation, so each dated row is compared only with the
                // nearest earlier dated row.
                previousDueDate = normalizedDueDate;
            }

            return string.Empty;
        }
    }
}
