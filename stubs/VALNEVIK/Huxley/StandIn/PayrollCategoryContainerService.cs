// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Loads a stored payroll category, or a new one, in its screen's container and stores the
    /// category a screen saves once it keeps the payroll rules (a name unique among its kind,
    /// percentages of 0 to 100). A saved new category gets its id.
    /// </summary>
    public abstract class PayrollCategoryContainerService<TContainer, TCategory> : StandInService
        where TContainer : class, IObjectContainer
        where TCategory : class, IPayrollCategory
    {
        protected PayrollCategoryContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<TContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<TContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var category = Load(id);
            return category == null ? null : Composite(objectSetVersions, category);
        }

        public ICompositeObject<TContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            // A new category holds its calculation basis and limit references, empty until the screen picks a category.
            var category = Record.Create<TCategory>();
            foreach (var reference in typeof(TCategory).GetProperties().Where(p => p.PropertyType.Name.EndsWith("PayrollCategoryRef")))
            {
                reference.SetValue(category, Record.Create(reference.PropertyType, new System.Type[0], new Dictionary<string, object>()));
            }
            return Composite(objectSetVersions, category);
        }

        public bool ProcessContainer(TContainer container, out IEnumerable<IValidationResult> warnings)
        {
            var results = Validate(CategoryOf(container));
            warnings = results;
            if (results.Any(r => r.Severity == Severity.Error))
            {
                return false;
            }
            Save(CategoryOf(container));
            return true;
        }

        public void ProcessContainer(TContainer container)
        {
            if (!Validate(CategoryOf(container)).Any(r => r.Severity == Severity.Error))
            {
                Save(CategoryOf(container));
            }
        }

        protected abstract SetType SetOf(TCategory category);

        protected abstract TCategory CategoryOf(TContainer container);

        protected abstract TContainer NewContainer(TCategory category);

        protected virtual TCategory Load(int id)
        {
            return Data.Get<TCategory>(SetOf(null), id);
        }

        protected ICompositeObject<TContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, TCategory category)
        {
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, NewContainer(category), false, out _);
        }

        /// <summary>
        /// The category's name, the percentages it holds and, for an expense, its expense account.
        /// </summary>
        protected virtual IList<IValidationResult> Validate(TCategory category)
        {
            var results = PayrollRules.ValidateCategory(category, Data.List<IPayrollCategoryBase>(SetOf(category)));
            foreach (var name in new[] { "CalculationBasisPercentage", "LimitPercentage" })
            {
                var property = category.GetType().GetInterfaces().Select(i => i.GetProperty(name)).FirstOrDefault(p => p != null);
                if (property != null)
                {
                    PayrollRules.Percentage(results, category, (decimal)property.GetValue(category));
                }
            }
            if (category is IExpensePayrollCategory expense && expense.ExpenseAccountId == null)
            {
                results.Add(ValidationFinding.Error(category, nameof(IExpensePayrollCategory.ExpenseAccountId), RuleCode.Required));
            }
            return results;
        }

        private void Save(TCategory category)
        {
            var id = Data.Save(SetOf(category), category);
            Record.Set(category, "Id", id);
        }
    }
}
