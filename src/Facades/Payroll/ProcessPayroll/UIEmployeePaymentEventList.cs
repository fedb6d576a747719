namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    using VALNEVIK.Huxley.API.Entities.PayrollAU;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using System.Collections.Generic;

    /// <summary>
    /// Wraps a list of employee payment events.
    /// </summary>
    public class UIEmployeePaymentEventList : UIEntityList<UIEmployeePaymentEvent, IEmployeePaymentEvent>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UIEmployeePaymentEventList"/> class.
        /// </summary>
        public UIEmployeePaymentEventList()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UIEmployeePaymentEventList"/> class.
        /// </summary>
        /// <param name="list">The list.</param>
        public UIEmployeePaymentEventList(IEnumerable<IEmployeePaymentEvent> list)
            : base(list)
        {
        }
    }
}
