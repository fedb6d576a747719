/*
 * Drives the business container that links superannuation payroll categories. It copies payment
 * summary state into the loaded container and gets new category references from the service. It
 * also saves a reporting data template and keeps the container the service returns for the caller.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.PayrollAU.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.ApplicationServices.Container.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;


namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class LinkSuperannuationCategoriesContext : UIContextBusinessContainer<ILinkSuperannuationCategoriesContainer, ILinkSuperannuationCategoriesContainerService>
	{        
		public LinkSuperannuationCategoriesContext(IUICompanyFile cf) : base(cf)
        {
        }

        /// <summary>
        /// Holds the container returned by the last call to
        /// SaveElectronicReportingSpecDataTemplate, and stays null until that method has run.
        /// </summary>
        public IPaymentSummaryAssistantContainer ReturnedPaymentSummaryAssistantContainer
        {
            get; 
            private set;
        } 

        /// <summary>
        /// Needs a container already loaded, because the result of GetContainerObject is used
        /// without a null check. Only the session, specification and data template are copied over.
        /// </summary>
        public void Copy(IPaymentSummaryAssistantContainer paymentSummaryContainer)
        {
            var paymentContainer = GetContainerObject();
            paymentContainer.PaymentSummarySession = paymentSummaryContainer.PaymentSummarySession;
            paymentContainer.ElectronicReportingSpecification = paymentSummaryContainer.ElectronicReportingSpecification;
            paymentContainer.ElectronicReportingSpecificationDataTemplate = paymentSummaryContainer.ElectronicReportingSpecificationDataTemplate;
        }

        public List<ISuperannuationPaymentSummaryFieldPayrollCategoryRef> GetNewSuperannuationPaymentSummaryFieldPayrollCategoryRef(int numberOfNewSuperRef)
        {
            // A request for zero references returns a new empty list without a service call. Any
            // other count, including a negative one, goes to the service.
            if (numberOfNewSuperRef == 0)
                return new List<ISuperannuationPaymentSummaryFieldPayrollCategoryRef>();
            return ContainerService.GetNewSuperannuationPaymentSummaryFieldPayrollCategoryRef(numberOfNewSuperRef);
        }

        /// <summary>
        /// Each save replaces the kept container with the service's latest result.
        /// </summary>
        public void SaveElectronicReportingSpecDataTemplate(IElectronicReportingSpecificationDataTemplate dataTemplate)
        {
            ReturnedPaymentSummaryAssistantContainer = ContainerService.SaveElectronicReportingSpecDataTemplate(dataTemplate);    
        }
    }
}
