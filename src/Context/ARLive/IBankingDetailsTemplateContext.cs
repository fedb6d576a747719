/*
 * Defines a UI context whose single operation writes an employee's pay method and payment template
 * allocations.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.ClientContext.Payroll;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public interface IBankingDetailsTemplateContext : IUIContext
    {
        /// <summary>
        /// Identifies the employee by id and passes all of the allocations together in one
        /// int-keyed dictionary.
        /// </summary>
        void UpdateEmployeePaymentDetails(int employeeId, PayMethod payMethod, IDictionary<int, IEmployeePaymentTemplateAllocation> employeePaymentTemplateAllocations);
    }
}
