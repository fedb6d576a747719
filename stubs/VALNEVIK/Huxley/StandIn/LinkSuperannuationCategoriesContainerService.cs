// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Linking superannuation categories to the payment summary field: the stored reporting data
    /// template holds the links; saving a template keeps only links to stored superannuation
    /// categories and hands back the payment summary assistant's container with it.
    /// </summary>
    public class LinkSuperannuationCategoriesContainerService : StandInService, ILinkSuperannuationCategoriesContainerService
    {
        public LinkSuperannuationCategoriesContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ILinkSuperannuationCategoriesContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new LinkSuperannuationCategoriesContainer
            {
                ElectronicReportingSpecificationDataTemplate = Data.Single<IElectronicReportingSpecificationDataTemplate>(SetType.ElectronicReportingSpecificationDataTemplate)
                    ?? Record.Create<IElectronicReportingSpecificationDataTemplate>(),
            };
            return CompositeBuilder.Build<ILinkSuperannuationCategoriesContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public ICompositeObject<ILinkSuperannuationCategoriesContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id) => GetCompositeObject(objectSetVersions);

        public ICompositeObject<ILinkSuperannuationCategoriesContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions) => GetCompositeObject(objectSetVersions);

        public List<ISuperannuationPaymentSummaryFieldPayrollCategoryRef> GetNewSuperannuationPaymentSummaryFieldPayrollCategoryRef(int numberOfNewSuperRef)
        {
            return Enumerable.Range(0, numberOfNewSuperRef).Select(i => Record.Create<ISuperannuationPaymentSummaryFieldPayrollCategoryRef>()).ToList();
        }

        public IPaymentSummaryAssistantContainer SaveElectronicReportingSpecDataTemplate(IElectronicReportingSpecificationDataTemplate dataTemplate)
        {
            var stored = new HashSet<int>(SuperannuationCategoryIds());
            var links = dataTemplate.SuperannuationPaymentSummaryFieldPayrollCategories;
            foreach (var link in links.Where(l => !stored.Contains(l.PayrollCategoryId)).ToList())
            {
                links.Remove(link);
            }
            Record.Set(dataTemplate, "Id", Data.Save(SetType.ElectronicReportingSpecificationDataTemplate, dataTemplate));
            return Record.Create<IPaymentSummaryAssistantContainer>(new Dictionary<string, object>
            {
                { nameof(IPaymentSummaryAssistantContainer.ElectronicReportingSpecificationDataTemplate), dataTemplate },
            });
        }

        public bool ProcessContainer(ILinkSuperannuationCategoriesContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Enumerable.Empty<IValidationResult>();
            ProcessContainer(container);
            return true;
        }

        public void ProcessContainer(ILinkSuperannuationCategoriesContainer container)
        {
            if (container.ElectronicReportingSpecificationDataTemplate != null)
            {
                SaveElectronicReportingSpecDataTemplate(container.ElectronicReportingSpecificationDataTemplate);
            }
        }

        private IEnumerable<int> SuperannuationCategoryIds()
        {
            return new[] { SetType.SuperannuationExpensePayrollCategory, SetType.SuperannuationDeductionBeforeTaxPayrollCategory, SetType.SuperannuationDeductionAfterTaxPayrollCategory }
                .SelectMany(s => Data.List<IPayrollCategoryBase>(s)).Select(c => c.Id);
        }
    }
}
