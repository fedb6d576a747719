// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The superannuation payroll category screen's container, for each of the three kinds
    /// (expense, deduction before tax, deduction after tax), each kind stored apart.
    /// </summary>
    public class SuperannuationPayrollCategoryContainerService : PayrollCategoryContainerService<ISuperannuationPayrollCategoryContainer, ISuperannuationPayrollCategory>, ISuperannuationPayrollCategoryContainerService
    {
        public SuperannuationPayrollCategoryContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ISuperannuationPayrollCategoryContainer> GetNewSuperannuationExpenseServiceContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, Record.Create<ISuperannuationExpensePayrollCategory>());
        }

        public ICompositeObject<ISuperannuationPayrollCategoryContainer> GetNewSuperannuationDeductionAfterTaxServiceContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, Record.Create<ISuperannuationDeductionAfterTaxPayrollCategory>());
        }

        public ICompositeObject<ISuperannuationPayrollCategoryContainer> GetNewSuperannuationDeductionBeforeTaxServiceContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, Record.Create<ISuperannuationDeductionBeforeTaxPayrollCategory>());
        }

        public ICompositeObject<ISuperannuationPayrollCategoryContainer> GetByIdSuperannuationExpenseServiceContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return ById(objectSetVersions, SetType.SuperannuationExpensePayrollCategory, id);
        }

        public ICompositeObject<ISuperannuationPayrollCategoryContainer> GetByIdSuperannuationDeductionAfterTaxServiceContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return ById(objectSetVersions, SetType.SuperannuationDeductionAfterTaxPayrollCategory, id);
        }

        public ICompositeObject<ISuperannuationPayrollCategoryContainer> GetByIdSuperannuationDeductionBeforeTaxServiceContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return ById(objectSetVersions, SetType.SuperannuationDeductionBeforeTaxPayrollCategory, id);
        }

        protected override SetType SetOf(ISuperannuationPayrollCategory category)
        {
            if (category is ISuperannuationDeductionAfterTaxPayrollCategory)
            {
                return SetType.SuperannuationDeductionAfterTaxPayrollCategory;
            }
            if (category is ISuperannuationDeductionBeforeTaxPayrollCategory)
            {
                return SetType.SuperannuationDeductionBeforeTaxPayrollCategory;
            }
            return SetType.SuperannuationExpensePayrollCategory;
        }

        protected override ISuperannuationPayrollCategory CategoryOf(ISuperannuationPayrollCategoryContainer container) => container.SuperannuationPayrollCategory;

        protected override ISuperannuationPayrollCategoryContainer NewContainer(ISuperannuationPayrollCategory category) =>
            new SuperannuationPayrollCategoryContainer { SuperannuationPayrollCategory = category };

        private ICompositeObject<ISuperannuationPayrollCategoryContainer> ById(IEnumerable<IObjectSetVersion> objectSetVersions, SetType setType, int id)
        {
            var category = Data.Get<ISuperannuationPayrollCategory>(setType, id);
            return category == null ? null : Composite(objectSetVersions, category);
        }
    }
}
