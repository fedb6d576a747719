/*
 * Base for hours-based payment lines. It maps Hours and the optional start and end dates onto the
 * hourly business object and ranks these lines at logical order 1. Subclasses such as the
 * entitlement line narrow BusinessObject and InjectBusinessObject to their own entity type.
 */
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Core;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    public class UIEmployeePaymentEventHourlyLine : UIEmployeePaymentEventLineBase
    {


        #region Constructors

        public UIEmployeePaymentEventHourlyLine()
        {
        }

        public UIEmployeePaymentEventHourlyLine(IEmployeePaymentEventHourlyLine detailsLine) : base(detailsLine)
        {
        }

        #endregion

        #region Non-Mapped Properties

        /// <summary>
        /// The `as` cast gives null if the base holds a business object of another type.
        /// </summary>
        public new IEmployeePaymentEventHourlyLine BusinessObject { get { return base.BusinessObject as IEmployeePaymentEventHourlyLine; } }

        #endregion

        #region Methods

        public new void InjectBusinessObject(IEmployeePaymentEventHourlyLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion

        public override int LogicalOrder { get { return 1; } }

        /// <summary>
        /// A null assignment is stored as 0, so hours never come back null after being set.
        /// </summary>
        public override decimal? Hours { get { return BusinessObject.Hours; } set { BusinessObject.Hours = value == null ? 0 : value.Value; } }

        #region Standard Payment Fields

        /// <summary>
        /// The dates pass through as nullable values with no fallback, unlike LeaveStarted and
        /// LeaveEnded on the financial-and-hourly line.
        /// </summary>
        public DateTime? StartDate { get { return BusinessObject.StartDate; } set { BusinessObject.StartDate = value; } }
        public DateTime? EndDate { get { return BusinessObject.EndDate; } set { BusinessObject.EndDate = value; } }

        #endregion

    }
}
