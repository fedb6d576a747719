// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.PayrollAU;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The payroll categories of every kind (and the wages and hourly groups), by id; new references between categories; the
    /// categories another category may be exempt from (wage categories for entitlements,
    /// expenses and superannuation, tax categories for wages and deductions); and the system base
    /// salary and base hourly wage categories.
    /// </summary>
    public class PayrollCategoryService : StandInService,
        IIntWagesPayrollCategoryService, IWagesPayrollCategoryService, IIntWagesGroupPayrollCategoryService, IIntHourlyGroupPayrollCategoryService,
        IIntDeductionPayrollCategoryService, IIntExpensePayrollCategoryService, IEntitlementPayrollCategoryService, IIntEntitlementPayrollCategoryService,
        IIntTaxPayrollCategoryService, IIntSuperannuationExpensePayrollCategoryService, IIntSuperannuationDeductionBeforeTaxPayrollCategoryService,
        IIntSuperannuationDeductionAfterTaxPayrollCategoryService, ISuperannuationDeductionAfterTaxPayrollCategoryService
    {
        public PayrollCategoryService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        IWagesPayrollCategory IBusinessObjectService<IWagesPayrollCategory>.GetItemById(int id) => Data.Get<IWagesPayrollCategory>(SetType.WagesPayrollCategory, id);

        public IWagesPayrollCategory GetSystemHourlyWages() => SystemWages(WagePayrollCategoryType.Hourly);

        public IWagesPayrollCategory GetSystemSalaryWages() => SystemWages(WagePayrollCategoryType.Salary);

        public IWagesExemptPayrollCategoryRef GetNewWagesExemptPayrollCategoryRef() => Record.Create<IWagesExemptPayrollCategoryRef>();

        IEnumerable<IWagesExemptPayrollCategorySummary> IIntWagesPayrollCategoryService.GetAllAllowableExemptions() =>
            Exemptions<IWagesExemptPayrollCategorySummary>(SetType.TaxPayrollCategory, WagesExemptPayrollCategoryType.Tax);

        IWagesGroupPayrollCategory IBusinessObjectService<IWagesGroupPayrollCategory>.GetItemById(int id) => Data.Get<IWagesGroupPayrollCategory>(SetType.WagesGroupPayrollCategory, id);

        IHourlyGroupPayrollCategory IBusinessObjectService<IHourlyGroupPayrollCategory>.GetItemById(int id) => Data.Get<IHourlyGroupPayrollCategory>(SetType.HourlyGroupPayrollCategory, id);

        IDeductionPayrollCategory IBusinessObjectService<IDeductionPayrollCategory>.GetItemById(int id) => Data.Get<IDeductionPayrollCategory>(SetType.DeductionPayrollCategory, id);

        public IDeductionCalculationBasisPayrollCategoryRef GetNewDeductionCalculationBasisPayrollCategoryRef() => Record.Create<IDeductionCalculationBasisPayrollCategoryRef>();

        public IDeductionLimitPayrollCategoryRef GetNewDeductionLimitPayrollCategoryRef() => Record.Create<IDeductionLimitPayrollCategoryRef>();

        public IDeductionExemptPayrollCategoryRef GetNewDeductionExemptPayrollCategoryRef() => Record.Create<IDeductionExemptPayrollCategoryRef>();

        IExpensePayrollCategory IBusinessObjectService<IExpensePayrollCategory>.GetItemById(int id) => Data.Get<IExpensePayrollCategory>(SetType.ExpensePayrollCategory, id);

        public IExpenseCalculationBasisPayrollCategoryRef GetNewExpenseCalculationBasisPayrollCategoryRef() => Record.Create<IExpenseCalculationBasisPayrollCategoryRef>();

        public IExpenseLimitPayrollCategoryRef GetNewExpenseLimitPayrollCategoryRef() => Record.Create<IExpenseLimitPayrollCategoryRef>();

        public IExpenseExemptPayrollCategoryRef GetNewExpenseExemptPayrollCategoryRef() => Record.Create<IExpenseExemptPayrollCategoryRef>();

        IEnumerable<IExpenseExemptPayrollCategorySummary> IIntExpensePayrollCategoryService.GetAllAllowableExemptions() =>
            Exemptions<IExpenseExemptPayrollCategorySummary>(SetType.WagesPayrollCategory, ExpenseExemptPayrollCategoryType.Wage);

        IEntitlementPayrollCategory IBusinessObjectService<IEntitlementPayrollCategory>.GetItemById(int id) => Data.Get<IEntitlementPayrollCategory>(SetType.EntitlementPayrollCategory, id);

        public IEntitlementCalculationBasisPayrollCategoryRef GetNewCalculationBasisPayrollCategoryRef() => Record.Create<IEntitlementCalculationBasisPayrollCategoryRef>();

        public IEntitlementExemptPayrollCategoryRef GetNewExemptionPayrollCategoryRef() => Record.Create<IEntitlementExemptPayrollCategoryRef>();

        IEnumerable<IEntitlementExemptPayrollCategorySummary> IEntitlementPayrollCategoryService.GetAllAllowableExemptions() =>
            Exemptions<IEntitlementExemptPayrollCategorySummary>(SetType.WagesPayrollCategory, EntitlementExemptPayrollCategoryType.Wage);

        ITaxPayrollCategory IBusinessObjectService<ITaxPayrollCategory>.GetItemById(int id) => Data.Get<ITaxPayrollCategory>(SetType.TaxPayrollCategory, id);

        ISuperannuationExpensePayrollCategory IBusinessObjectService<ISuperannuationExpensePayrollCategory>.GetItemById(int id) =>
            Data.Get<ISuperannuationExpensePayrollCategory>(SetType.SuperannuationExpensePayrollCategory, id);

        ISuperannuationDeductionBeforeTaxPayrollCategory IBusinessObjectService<ISuperannuationDeductionBeforeTaxPayrollCategory>.GetItemById(int id) =>
            Data.Get<ISuperannuationDeductionBeforeTaxPayrollCategory>(SetType.SuperannuationDeductionBeforeTaxPayrollCategory, id);

        ISuperannuationDeductionAfterTaxPayrollCategory IBusinessObjectService<ISuperannuationDeductionAfterTaxPayrollCategory>.GetItemById(int id) =>
            Data.Get<ISuperannuationDeductionAfterTaxPayrollCategory>(SetType.SuperannuationDeductionAfterTaxPayrollCategory, id);

        public ISuperannuationCalculationBasisPayrollCategoryRef GetNewSuperannuationCalculationBasisPayrollCategoryRef() => Record.Create<ISuperannuationCalculationBasisPayrollCategoryRef>();

        public ISuperannuationLimitPayrollCategoryRef GetNewSuperannuationLimitPayrollCategoryRef() => Record.Create<ISuperannuationLimitPayrollCategoryRef>();

        public ISuperannuationExemptPayrollCategoryRef GetNewSuperannuationExemptPayrollCategoryRef() => Record.Create<ISuperannuationExemptPayrollCategoryRef>();

        public IEnumerable<ISuperannuationExemptPayrollCategorySummary> GetAllAllowableExemptions() =>
            Exemptions<ISuperannuationExemptPayrollCategorySummary>(SetType.WagesPayrollCategory, SuperExemptPayrollCategoryType.Wage);

        private IWagesPayrollCategory SystemWages(WagePayrollCategoryType type)
        {
            return Data.Find<IWagesPayrollCategory>(SetType.WagesPayrollCategory, w => w.IsSystem && w.WageType == type);
        }

        /// <summary>
        /// One summary row for each stored category of the set, of the given exemption kind.
        /// </summary>
        private IEnumerable<TSummary> Exemptions<TSummary>(SetType setType, object kind) where TSummary : class
        {
            return Data.List<IPayrollCategoryBase>(setType)
                .Select(c => Record.Create<TSummary>(new Dictionary<string, object>
                {
                    { "PayrollCategoryId", c.Id },
                    { "PayrollCategoryTypeEnum", kind },
                    { "Description", c.Description },
                }))
                .ToList();
        }
    }
}
