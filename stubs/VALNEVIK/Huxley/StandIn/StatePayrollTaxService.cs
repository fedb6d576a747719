// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The payroll tax of each state and territory: the screen's container with every state's
    /// record, the wage, deduction and superannuation categories a state may tax, and saving the
    /// records once their rate is a percentage of 0 to 100.
    /// </summary>
    public class StatePayrollTaxService : StandInService, IIntStatePayrollTaxService, IStatePayrollTaxService, IStatePayrollTaxContainerService
    {
        public StatePayrollTaxService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IStatePayrollTax GetItemById(int id) => Data.Get<IStatePayrollTax>(SetType.StatePayrollTax, id);

        /// <summary>
        /// The wage categories, the deductions and the superannuation expenses, each of its kind.
        /// </summary>
        public IEnumerable<IStatePayrollTaxPayrollCategorySummary> GetAllAllowableTaxablePayrollCategories()
        {
            return Summaries(SetType.WagesPayrollCategory, StatePayrollTaxPayrollCategoryType.Wage)
                .Concat(Summaries(SetType.DeductionPayrollCategory, StatePayrollTaxPayrollCategoryType.Deduction))
                .Concat(Summaries(SetType.SuperannuationExpensePayrollCategory, StatePayrollTaxPayrollCategoryType.PayrollTaxSuperannuation))
                .ToList();
        }

        public IStatePayrollTaxPayrollCategoryRef GetNewStatePayrollTaxPayrollCategoryRef() => Record.Create<IStatePayrollTaxPayrollCategoryRef>();

        public IEnumerable<IStatePayrollTaxPayrollCategoryRef> GetNewStatePayrollTaxPayrollCategoryRef(int count)
        {
            return Enumerable.Range(0, count).Select(i => GetNewStatePayrollTaxPayrollCategoryRef()).ToList();
        }

        public ICompositeObject<IStatePayrollTaxContainer> GetStatePayrollTaxContainer() => GetCompositeObject(null);

        public ICompositeObject<IStatePayrollTaxContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new StatePayrollTaxContainer
            {
                StatePayrollTaxes = Data.List<IStatePayrollTax>(SetType.StatePayrollTax).ToList(),
                StatePayrollTaxRules = new List<IBusinessRuleDescriptor>(),
            };
            return CompositeBuilder.Build<IStatePayrollTaxContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public ICompositeObject<IStatePayrollTaxContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id) => GetCompositeObject(objectSetVersions);

        public ICompositeObject<IStatePayrollTaxContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions) => GetCompositeObject(objectSetVersions);

        public bool ProcessContainer(IStatePayrollTaxContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var results = Validate(container);
            warnings = results;
            if (results.Any())
            {
                return false;
            }
            Save(container);
            return true;
        }

        public void ProcessContainer(IStatePayrollTaxContainer container)
        {
            if (!Validate(container).Any())
            {
                Save(container);
            }
        }

        private IList<IValidationResult> Validate(IStatePayrollTaxContainer container)
        {
            var results = new List<IValidationResult>();
            foreach (var tax in container.StatePayrollTaxes ?? Enumerable.Empty<IStatePayrollTax>())
            {
                PayrollRules.Percentage(results, tax, tax.PayrollTaxRatePercentage);
            }
            return results;
        }

        private void Save(IStatePayrollTaxContainer container)
        {
            foreach (var tax in container.StatePayrollTaxes ?? Enumerable.Empty<IStatePayrollTax>())
            {
                Data.Save(SetType.StatePayrollTax, tax);
            }
        }

        private IEnumerable<IStatePayrollTaxPayrollCategorySummary> Summaries(SetType setType, StatePayrollTaxPayrollCategoryType kind)
        {
            return Data.List<IPayrollCategoryBase>(setType).Select(c => Record.Create<IStatePayrollTaxPayrollCategorySummary>(new Dictionary<string, object>
            {
                { nameof(IStatePayrollTaxPayrollCategorySummary.PayrollCategoryId), c.Id },
                { nameof(IStatePayrollTaxPayrollCategorySummary.PayrollCategoryTypeEnum), kind },
                { nameof(IStatePayrollTaxPayrollCategorySummary.Description), c.Description },
            }));
        }
    }
}
