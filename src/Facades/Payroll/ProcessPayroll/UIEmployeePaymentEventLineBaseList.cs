/*
 * A UI list of payment event line wrappers. The empty constructor serves
 * UIEmployeePaymentEvent.PaymentEventLines, which fills it one wrapper at a time.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    using VALNEVIK.Huxley.API.Entities.PayrollAU;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using System.Collections.Generic;

    public class UIEmployeePaymentEventLineBaseList : UIEntityList<UIEmployeePaymentEventLineBase, IEmployeePaymentEventLineBase>
    {
        public UIEmployeePaymentEventLineBaseList()
        {
        }

        public UIEmployeePaymentEventLineBaseList(IEnumerable<IEmployeePaymentEventLineBase> list)
            : base(list)
        {
        }
    }
}
