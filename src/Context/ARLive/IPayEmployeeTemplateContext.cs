/*
 * Supplies a container business context for employee pay templates, adding a journal preview and
 * four calculations. Each calculation takes a pay run, its reference data, the template and one
 * edited line, and returns a template.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Events.Payroll;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Services.Payroll;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public interface IPayEmployeeTemplateContext : IUIContainerBusinessContext<IPayEmployeeTemplateContainer>
    {
        /// <summary>
        /// Returns a journal transaction derived from the container's contents.
        /// </summary>
        IJournalTransaction PreviewJournal(IPayEmployeeTemplateContainer container);
        /// <summary>
        /// RecalculateHours, RecalculateAmount and CalculateAmount take a financial line, while
        /// CalculateHours takes an hourly line, so the caller picks the method that matches the
        /// type of the edited line.
        /// </summary>
        IEmployeePaymentTemplate RecalculateHours(IPayRun payRun, IPayRunReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateFinancialLine editedLine);
        IEmployeePaymentTemplate RecalculateAmount(IPayRun payRun, IPayRunReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateFinancialLine editedLine);
        IEmployeePaymentTemplate CalculateHours(IPayRun payRun, IPayRunReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateHourlyLine editedLine);
        IEmployeePaymentTemplate CalculateAmount(IPayRun payRun, IPayRunReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateFinancialLine editedLine);
    }
}
