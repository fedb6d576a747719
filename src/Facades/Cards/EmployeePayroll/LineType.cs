/*
 * Lists the payroll line kinds, with SalaryWages at 0, HourlyWages at 1 and Taxes at 2.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.API.Services.Security;

using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public enum LineType
    {
        SalaryWages,
        HourlyWages,
        Taxes,
    }
}
