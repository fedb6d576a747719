/*
 * Adds no members to the hourly wages template line it extends, and is built from the same hourly
 * wages business object.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    public class UIEmployeePaymentLeaveTrackingInfo : UIEmployeePaymentTemplateHourlyWagesLine
    {
        public UIEmployeePaymentLeaveTrackingInfo(IEmployeePaymentTemplateHourlyWagesLine detailsLine) : base(detailsLine)
        {
        }
    }
}
