/*
 * Entity list pairing salary line facades with IEmployeePayrollDetailsLine business objects, built
 * empty or from a sequence of such lines.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsLineList : UIEntityList<UIEmployeePayrollDetailsSalaryLine, IEmployeePayrollDetailsLine>
    {
        public UIEmployeePayrollDetailsLineList()
        { }

        public UIEmployeePayrollDetailsLineList(IEnumerable<IEmployeePayrollDetailsLine> employeePayrollDetailsLine)
            : base(employeePayrollDetailsLine)
        { }
    }
}
