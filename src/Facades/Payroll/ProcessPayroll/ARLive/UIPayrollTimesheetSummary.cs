/*
 * Presents a payroll timesheet summary row as a checkable, optionally read-only item. Its dates,
 * employee, pay basis, weekly figure and timesheet hours are read straight from the projection.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIPayrollTimesheetSummary : UIObject<IPayrollTimesheetSummaryProjection>, IUICheckable
    {
        /// <summary>
        /// Starts true, so every row is selected until it is unchecked.
        /// </summary>
        private bool _checked = true;

        public UIPayrollTimesheetSummary(IPayrollTimesheetSummaryProjection summary) : base(summary)
        {
        }


        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; }
        }

        public bool ReadOnly { get; set; }

        public DateTime StartDate { get { return BusinessObject.StartDate; } }

        public DateTime EndDate { get { return BusinessObject.EndDate; } }

        public string EmployeeName { get { return BusinessObject.EmployeeName; } }

        public int EmployeeId { get { return BusinessObject.EmployeeId; } }

        public EmployeePayBasis WageType { get { return BusinessObject.WageType; } }

        public decimal Weekly { get { return BusinessObject.Weekly; } }

        /// <summary>
        /// Exposes the projection's TimesheetHours under the name Timesheet.
        /// </summary>
        public decimal Timesheet { get { return BusinessObject.TimesheetHours; } }
    }
}
