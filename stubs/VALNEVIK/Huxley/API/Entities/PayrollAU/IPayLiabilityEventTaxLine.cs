// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IPayLiabilityEventTaxLine : IBusinessObject
    {
        /// <summary>
        /// The pay whose withheld amount the line pays, and the payroll category of it.
        /// </summary>
        int EmployeePaymentEventId { get; set; }

        int PayrollCategoryId { get; set; }

        VALNEVIK.Huxley.API.Core.IMutableAmount Amount { get; set; }
    }
}
