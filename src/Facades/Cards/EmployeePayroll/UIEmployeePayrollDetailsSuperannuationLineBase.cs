/*
 * Abstract base shared by the superannuation line wrappers; it adds no members and only passes the
 * wrapped details line on to UIEmployeePayrollDetailsLineBase.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.JobManager;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public abstract class UIEmployeePayrollDetailsSuperannuationLineBase : UIEmployeePayrollDetailsLineBase
    {
        public UIEmployeePayrollDetailsSuperannuationLineBase(IEmployeePayrollDetailsLineBase detailsLineBase)
            : base(detailsLineBase)
        {
        }
    }
}
