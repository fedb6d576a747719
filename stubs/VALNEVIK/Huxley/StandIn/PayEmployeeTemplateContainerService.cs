// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// An employee's pay template (by employee card id): their standard pay and the pay it gives
    /// for one period at their pay frequency. Saving stores the standard pay.
    /// </summary>
    public class PayEmployeeTemplateContainerService : StandInContainerService<IPayEmployeeTemplateContainer>, IPayEmployeeTemplateContainerService
    {
        public PayEmployeeTemplateContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IPayEmployeeTemplateContainer Load(int? id)
        {
            var details = id.HasValue ? PayRunCalculation.Details(Data, id.Value) : null;
            if (id.HasValue && details == null)
            {
                return null;
            }
            var today = DateTime.Today;
            return new PayEmployeeTemplateContainer
            {
                EmployeePayrollDetails = details,
                EmployeePaymentTemplate = details == null ? null : PayRunCalculation.NewPayment(Data, details, details.PayFrequency, today, today, today),
            };
        }

        protected override void Save(IPayEmployeeTemplateContainer container)
        {
            Data.Save(SetType.EmployeePayrollDetailsItem, container.EmployeePayrollDetails);
            var details = container.EmployeePayrollDetails;
            container.EmployeePaymentTemplate = PayRunCalculation.NewPayment(Data, details, details.PayFrequency, DateTime.Today, DateTime.Today, DateTime.Today);
        }
    }
}
