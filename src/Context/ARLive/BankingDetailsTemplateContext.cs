/*
 * Wraps an employee-payment update in a UI context. The context forwards the employee id, the pay
 * method and the allocations keyed by int to a template container service taken from the company
 * file, and keeps no state of its own.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public class BankingDetailsTemplateContext : UIContext, IBankingDetailsTemplateContext
    {

        public BankingDetailsTemplateContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public BankingDetailsTemplateContext(Huxley.UI.API.Base.IUIContext context) : base(context)
        {
        }
        
        /// <summary>
        /// The service is requested from the company file at every call. Nothing is returned, so
        /// the caller only sees failures raised by the service.
        /// </summary>
        public void UpdateEmployeePaymentDetails(int employeeId, PayMethod payMethod, IDictionary<int, IEmployeePaymentTemplateAllocation> employeePaymentTemplateAllocations)
        {
            CompanyFile.CreateService<IPayEmployeeTemplateContainerService>().UpdateEmployeePaymentDetails(employeeId, payMethod, employeePaymentTemplateAllocations);
        }
    }
}
