/*
 * Wraps a sequence of payroll details line business objects as a UI entity list of
 * UIEmployeePayrollDetailsLineBase facades, or starts empty.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsLineBaseList : UIEntityList<UIEmployeePayrollDetailsLineBase, IEmployeePayrollDetailsLineBase>
    {
        public UIEmployeePayrollDetailsLineBaseList()
        {
        }

        public UIEmployeePayrollDetailsLineBaseList(IEnumerable<IEmployeePayrollDetailsLineBase> employeePayrollDetailsLineBase)
            : base(employeePayrollDetailsLineBase)
        {
        }
    }
}
