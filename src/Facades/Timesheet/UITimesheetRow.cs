/*
 * Holds one row of a weekly timesheet in memory. The row has a payroll category, activity, job and
 * customer, notes, and hours for seven days, with paid hours and an id per day. Two kinds of dirty
 * tracking run side by side. The descriptive setters set IsDirty and raise a UI property change.
 * Each day setter rounds to two places and sets only its own IsDayNDirty flag, and only when the
 * value differs. TotalHours sums the seven days. UITimesheetRowList in the same file collects rows
 * through the UIObjectList base.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Timesheet
{
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Payroll;
    using VALNEVIK.Huxley.UI.Model.Facades.TimeBilling;

    using Base;
    using Cards;
    using Jobs;
    using System.Collections.Generic;
    using Decorators;

    public class UITimesheetRow : UIObject<IUITimesheetRow>, IUITimesheetRow
    {
        private UIPayrollCategoriesLookup _payrollCategory;
        private UIActivity _activity;
        private UIJob _job;
        private UICard _customer;
        private decimal? _day1;
        private decimal? _day2;
        private decimal? _day3;
        private decimal? _day4;
        private decimal? _day5;
        private decimal? _day6;
        private decimal? _day7;
        /// <summary>
        /// These start as empty strings, so Notes and StartStopDescription read as empty until set.
        /// Their setters still accept null.
        /// </summary>
        private string _notes = string.Empty;
        private string _startStopDescription = string.Empty;

        public UITimesheetRow()
        {
            // The Activity setter never changes this flag, so it changes only when assigned
            // directly.
            IsActivityNull = true;
        }

        public UIPayrollCategoriesLookup PayrollCategory
        {
            get { return _payrollCategory; }
            set
            {
                // A null assignment is ignored: the old category stays, IsDirty is untouched and
                // no change is raised.
                if (value != null)
                {
                    IsDirty = true;
                    _payrollCategory = value;
                    InvokeUIPropertyChanged("PayrollCategory");
                }
            }
        }

        public UIActivity Activity
        {
            // Unlike PayrollCategory, this setter and the other descriptive setters accept null.
            // They also set IsDirty and raise the change even when the new value equals the old
            // one.
            set { IsDirty = true; _activity = value; InvokeUIPropertyChanged("Activity"); }
            get { return _activity; }
        }

        public bool IsActivityNull { get; set; }

        public UIJob Job
        {
            set { IsDirty = true; _job = value; InvokeUIPropertyChanged("Job"); }
            get { return _job; }
        }

        public UICard Customer
        {
            set { IsDirty = true; _customer = value; InvokeUIPropertyChanged("Customer"); }
            get { return _customer; }
        }

        public string Notes
        {
            get { return _notes; }
            set { IsDirty = true; _notes = value; InvokeUIPropertyChanged("Notes"); }
        }

        public string StartStopDescription
        {
            get { return _startStopDescription; }
            set { IsDirty = true; _startStopDescription = value; InvokeUIPropertyChanged("StartStopDescription"); }
        }

        public decimal? Day1
        {
            get { return _day1; }
            set
            {
                // The check compares the incoming value before rounding, so setting 1.234 over a
                // stored 1.23 still marks the day dirty and stores 1.23 again. Day setters raise
                // no property change and leave IsDirty alone.
                if (_day1 != value)
                {
                    IsDay1Dirty = true;

                    // decimal.Round uses banker's rounding by default: 1.125 becomes 1.12, and
                    // 1.135 becomes 1.14.
                    _day1 = value.HasValue ? decimal.Round(value.Value, 2) : (decimal?) null;
                }
            }
        }

        public decimal? Day2
        {
            get { return _day2; }
            set
            {
                if (_day2 != value)
                {
                    IsDay2Dirty = true;

                    _day2 = value.HasValue ? decimal.Round(value.Value, 2) : (decimal?) null;
                }
            }
        }

        public decimal? Day3
        {
            get { return _day3; }
            set
            {
                if (_day3 != value)
                {
                    IsDay3Dirty= true;

                    _day3 = value.HasValue ? decimal.Round(value.Value, 2) : (decimal?) null;
                }
            }
        }

        public decimal? Day4
        {
            get { return _day4; }
            set
            {
                if (_day4 != value)
                {
                    IsDay4Dirty = true;

                    _day4 = value.HasValue ? decimal.Round(value.Value, 2) : (decimal?) null;
                }
            }
        }

        public decimal? Day5
        {
            get { return _day5; }
            set
            {
                if (_day5 != value)
                {
                    IsDay5Dirty = true;

                    _day5 = value.HasValue ? decimal.Round(value.Value, 2) : (decimal?) null;
                }
            }
        }

        public decimal? Day6
        {
            get { return _day6; }
            set
            {
                if (_day6 != value)
                {
                    IsDay6Dirty = true;

                    _day6 = value.HasValue ? decimal.Round(value.Value, 2) : (decimal?) null;
                }
            }
        }

        public decimal? Day7
        {
            get { return _day7; }
            set
            {
                if (_day7 != value)
                {
                    IsDay7Dirty = true;

                    _day7 = value.HasValue ? decimal.Round(value.Value, 2) : (decimal?) null;
                }
            }
        }

        /// <summary>
        /// Empty days count as zero, so the total is never null. Days of 7.5, null and 8 total
        /// 15.5.
        /// </summary>
        public decimal? TotalHours
        {
            get { return (Day1 ?? 0m) + (Day2 ?? 0m) + (Day3 ?? 0m) + (Day4 ?? 0m) + (Day5 ?? 0m) + (Day6 ?? 0m) + (Day7 ?? 0m); }
        }
        /// <summary>
        /// Paid hours are stored as given, without the rounding or dirty tracking the Day values
        /// get.
        /// </summary>
        public decimal? Day1HoursPaid { get; set; }
        public decimal? Day2HoursPaid { get; set; }
        public decimal? Day3HoursPaid { get; set; }
        public decimal? Day4HoursPaid { get; set; }
        public decimal? Day5HoursPaid { get; set; }
        public decimal? Day6HoursPaid { get; set; }
        public decimal? Day7HoursPaid { get; set; }

        /// <summary>
        /// Per-day ids set by callers; nothing in this class reads them.
        /// </summary>
        public int? Day1Id { get; set; }
        public int? Day2Id { get; set; }
        public int? Day3Id { get; set; }
        public int? Day4Id { get; set; }
        public int? Day5Id { get; set; }
        public int? Day6Id { get; set; }
        public int? Day7Id { get; set; }

        /// <summary>
        /// This class only ever sets the dirty flags to true; any clearing happens outside it.
        /// </summary>
        public bool IsDirty { get; set; }

        public bool IsDay1Dirty { get; set; }
        public bool IsDay2Dirty { get; set; }
        public bool IsDay3Dirty { get; set; }
        public bool IsDay4Dirty { get; set; }
        public bool IsDay5Dirty { get; set; }
        public bool IsDay6Dirty { get; set; }
        public bool IsDay7Dirty { get; set; }
    }


    /// <summary>
    /// A list of timesheet rows; the constructor passes the row list to the UIObjectList base.
    /// </summary>
    public class UITimesheetRowList : UIObjectList<UITimesheetRow, IUITimesheetRow>
    {
        public UITimesheetRowList()
        {
        }

        public UITimesheetRowList(System.Collections.Generic.IList<IUITimesheetRow> list)
            : base(list)
        {
        }
    }

}
