/*
 * Connects the pay-employee template container to the business-container context and adds a
 * journal preview plus four pay-run line calculations. Each calculation wraps the pay run and its
 * reference data in a PayRunTemplateReferenceDataContainer. It hands that wrapper, the template
 * and the edited line to a pay-run template service from the company file, then returns whatever
 * template the service produces. The journal preview goes through this context's own container
 * service instead. None of these methods write their result into the loaded container.
 */
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public class PayEmployeeTemplateContext : UIContextBusinessContainer<IPayEmployeeTemplateContainer, IPayEmployeeTemplateContainerService>, IPayEmployeeTemplateContext
    {
        public PayEmployeeTemplateContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// The process base swaps this blank container in before a save; a null result there throws
        /// EmptyContainerMissing.
        /// </summary>
        protected override IPayEmployeeTemplateContainer GetEmptyContainer()
        {
            return new PayEmployeeTemplateContainer();
        }

        /// <summary>
        /// Works on the container passed in; the context's cached container is neither read nor
        /// changed.
        /// </summary>
        public IJournalTransaction PreviewJournal(IPayEmployeeTemplateContainer container)
        {
            return ContainerService.GetEmployeePaymentJournalTransaction(container);
        }

        /// <summary>
        /// The four calculation methods differ only in the service method they call and in the
        /// edited line's type. This one and RecalculateAmount take a financial line.
        /// </summary>
        public IEmployeePaymentTemplate RecalculateHours(IPayRun payRun, IPayRunReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateFinancialLine editedLine)
        {
            // The wrapper is built fresh on each call from the arguments, so no pay run or
            // reference data is carried over between calls.
            PayRunTemplateReferenceDataContainer refDataContainer = new PayRunTemplateReferenceDataContainer
            {
                PayRun = payRun,
                ReferenceDataContainer = referenceDataContainer
            };
            
            return CompanyFile.CreateService<IPayRunTemplateContainerService>()
                .RecalculateHours(refDataContainer, employeePaymentTemplate, editedLine);
        }

        public IEmployeePaymentTemplate RecalculateAmount(IPayRun payRun, IPayRunReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateFinancialLine editedLine)
        {
            PayRunTemplateReferenceDataContainer refDataContainer = new PayRunTemplateReferenceDataContainer
            {
                PayRun = payRun,
                ReferenceDataContainer = referenceDataContainer
            };

            return CompanyFile.CreateService<IPayRunTemplateContainerService>()
                .RecalculateAmount(refDataContainer, employeePaymentTemplate, editedLine);
        }

        /// <summary>
        /// The only variant whose edited line is an hourly line rather than a financial line.
        /// </summary>
        public IEmployeePaymentTemplate CalculateHours(IPayRun payRun, IPayRunReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateHourlyLine editedLine)
        {
            PayRunTemplateReferenceDataContainer refDataContainer = new PayRunTemplateReferenceDataContainer
            {
                PayRun = payRun,
                ReferenceDataContainer = referenceDataContainer
            };

            return CompanyFile.CreateService<IPayRunTemplateContainerService>()
                .CalculateHours(refDataContainer, employeePaymentTemplate, editedLine);
        }

        /// <summary>
        /// Same wrapping as the others, routed to the service's CalculateAmount.
        /// </summary>
        public IEmployeePaymentTemplate CalculateAmount(IPayRun payRun, IPayRunReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateFinancialLine editedLine)
        {
            PayRunTemplateReferenceDataContainer refDataContainer = new PayRunTemplateReferenceDataContainer
            {
                PayRun = payRun,
                ReferenceDataContainer = referenceDataContainer
            };

            return CompanyFile.CreateService<IPayRunTemplateContainerService>()
                .CalculateAmount(refDataContainer, employeePaymentTemplate, editedLine);
        }
    }
}
