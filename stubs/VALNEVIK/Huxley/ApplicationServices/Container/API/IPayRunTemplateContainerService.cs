// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// Builds a pay run's templates from the employees' standard pay and works them out again
    /// after an edit.
    /// </summary>
    public interface IPayRunTemplateContainerService : IServiceBase
    {
        IPayRunTemplateContainer CreateEmployeeTemplates(PayRunTemplateReferenceDataContainer referenceDataContainer);
        IEmployeePaymentTemplate RecalculateHours(PayRunTemplateReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateFinancialLine editedLine);
        IEmployeePaymentTemplate RecalculateAmount(PayRunTemplateReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateFinancialLine editedLine);
        IEmployeePaymentTemplate CalculateHours(PayRunTemplateReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateHourlyLine editedLine);
        IEmployeePaymentTemplate CalculateAmount(PayRunTemplateReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateFinancialLine editedLine);
    }
}
