/*
 * Wraps a deduction payroll category business object for the UI, passing its scalar settings
 * straight through and turning its calculation-basis and limit references into wage or wage-group
 * UI wrappers that are built lazily and then cached. Callers may inject already loaded wage
 * objects, and the getters then wrap those instead of loading by id through a service. Because
 * each wrapper is cached after its first build, the inject methods only have an effect if they are
 * called before the matching property is first read. The exemption list is rebuilt on every read
 * from an injected list of allowable exemptions and marks those the deduction already holds.
 * Writing the list replaces the held set with the selected rows.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VALNEVIK.Huxley.API.Entities.PayrollAU;
    using VALNEVIK.Huxley.API.Enums;
    using VALNEVIK.Huxley.API.Enums.Payroll;
    using VALNEVIK.Huxley.API.Services.PayrollAU;
    using VALNEVIK.Huxley.API.ValueObjects;
    using VALNEVIK.Huxley.UI.API.Base;

    public class UIDeductionPayrollCategory : UIPayrollCategory, IUIEntity<IDeductionPayrollCategory>
    {
        /// <summary>
        /// Optional preloaded wage objects for the calculation basis, set by
        /// InjectIWagesPayrollCategoryBusinessObject; when the matching one is null, the getter
        /// loads the category by the stored reference's id instead.
        /// </summary>
        private IWagesPayrollCategory _wagesPayrollCategory;
        private IWagesGroupPayrollCategory _wagesGroupPayrollCategory;

        /// <summary>
        /// Cache for the basis wrapper: once non-null, the getter returns it without looking at the
        /// reference or the injected objects again.
        /// </summary>
        private UIPayrollCategoryBase _calculationBasisCategory;

        /// <summary>
        /// Cache for the limit wrapper, kept the same way as the basis cache.
        /// </summary>
        private UIPayrollCategoryBase _limitCategory;

        /// <summary>
        /// Optional preloaded wage objects for the limit reference, set by
        /// InjectLimitedPayrollCategoryBusinessObject and used in the same way as the basis pair.
        /// </summary>
        private IWagesPayrollCategory _limitPayrollCategory;
        private IWagesGroupPayrollCategory _limitGroupPayrollCategory;

        /// <summary>
        /// Scratch ref, overwritten for each allowable row while ExemptList is read; after a read
        /// it holds the last row's id and type.
        /// </summary>
        private IDeductionExemptPayrollCategoryRef _deductionExemptPayrollCategoryRef;
        private IList<IDeductionExemptPayrollCategorySummary> _allAllowableExemptions;

        public UIDeductionPayrollCategory(IDeductionPayrollCategory payrollCategory)
            : base(payrollCategory)
        {
        }

        /// <summary>
        /// The as cast yields null rather than throwing if the wrapped object is not a deduction
        /// category, and every property below then throws on access.
        /// </summary>
        public new IDeductionPayrollCategory BusinessObject => base.BusinessObject as IDeductionPayrollCategory;

        /// <summary>
        /// Only narrows the parameter type; the cached basis and limit wrappers are not reset here,
        /// so wrappers built before the call are still returned afterwards.
        /// </summary>
        public new void InjectBusinessObject(IDeductionPayrollCategory businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public decimal CalculationBasisPercentage
        {
            get
            {
                return this.BusinessObject.CalculationBasisPercentage;
            }

            set
            {
                this.BusinessObject.CalculationBasisPercentage = value;
            }
        }

        public decimal CalculationBasisAmount
        {
            get
            {
                return this.BusinessObject.CalculationBasisAmount;
            }

            set
            {
                this.BusinessObject.CalculationBasisAmount = value;
            }
        }

        public DeductionCalculationBasisPeriod CalculationBasisPeriod
        {
            get
            {
                return this.BusinessObject.CalculationBasisPeriod;
            }

            set
            {
                this.BusinessObject.CalculationBasisPeriod = value;
            }
        }

        public decimal LimitPercentage
        {
            get
            {
                return this.BusinessObject.LimitPercentage;
            }

            set
            {
                this.BusinessObject.LimitPercentage = value;
            }
        }

        public decimal LimitAmount
        {
            get
            {
                return this.BusinessObject.LimitAmount;
            }

            set
            {
                this.BusinessObject.LimitAmount = value;
            }
        }

        public PayrollLimitBasisPeriod LimitBasisPeriod
        {
            get
            {
                return this.BusinessObject.LimitBasisPeriod;
            }

            set
            {
                this.BusinessObject.LimitBasisPeriod = value;
            }
        }

        /// <summary>
        /// Exposed as int for binding; the enum cast does not validate, so any int is stored even
        /// if it names no member.
        /// </summary>
        public int CalculationBasis
        {
            get => (int)this.BusinessObject.CalculationBasis;
            set => this.BusinessObject.CalculationBasis = (DeductionCalculationBasis)value;
        }

        /// <summary>
        /// Same int-to-enum pass-through as CalculationBasis, with the same lack of range checking.
        /// </summary>
        public int LimitType
        {
            get => (int)this.BusinessObject.LimitType;
            set => this.BusinessObject.LimitType = (PayrollCategoryLimit)value;
        }

        [BusinessEntityPropertyMappingAttribute("Description")]
        public string CategoryName
        {
            get => this.BusinessObject.Description;
            // Surrounding whitespace is stripped before storing, so "  Union fee " is saved as
            // "Union fee"; a null value throws.
            set => this.BusinessObject.Description = value.Trim();
        }

        /// <summary>
        /// Either argument may be null; only the one matching the stored reference's type is used,
        /// and only on the first build of the basis wrapper.
        /// </summary>
        public void InjectIWagesPayrollCategoryBusinessObject(IWagesPayrollCategory wagesPayrollCategory, IWagesGroupPayrollCategory wagesGroupPayrollCategory)
        {
            this._wagesPayrollCategory = wagesPayrollCategory;
            this._wagesGroupPayrollCategory = wagesGroupPayrollCategory;
        }

        [BusinessEntityPropertyMapping("CalculationBasisPayrollCategory")]
        public UIPayrollCategoryBase CalculationBasisPayrollCategory
        {
            get
            {
                if (this._calculationBasisCategory == null && this.BusinessObject.CalculationBasisPayrollCategory != null)
                {
                    // Builds only when a basis reference exists; a deduction with no reference set
                    // returns null. Types other than the two below leave the result
                    // null.
                    switch (this.BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum)
                    {
                        case DeductionCalculationBasisPayrollCategoryType.HourlyWagesCategory:
                            if (this._wagesPayrollCategory == null)
                            {
                                // Nothing injected, so the wrapper is built by loading the hourly
                                // wages category with the reference's id through the named service
                                // type.
                                this._calculationBasisCategory = this.BuildUIObject<IIntWagesPayrollCategoryService, IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(this.BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
                            }
                            else
                            {
                                // The injected object is wrapped as given, which skips the service
                                // load.
                                this._calculationBasisCategory = this.BuildUIObject<IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(this._wagesPayrollCategory);
                            }

                            break;
                        case DeductionCalculationBasisPayrollCategoryType.WagesGroupCategory:
                            if (this._wagesGroupPayrollCategory == null)
                            {
                                this._calculationBasisCategory = this.BuildUIObject<IIntWagesGroupPayrollCategoryService, IWagesGroupPayrollCategory, UIWagesGroupPayrollCategory>(this.BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
                            }
                            else
                            {
                                this._calculationBasisCategory = this.BuildUIObject<IWagesGroupPayrollCategory, UIWagesGroupPayrollCategory>(this._wagesGroupPayrollCategory);
                            }

                            break;
                    }
                }

                return this._calculationBasisCategory;
            }

            set
            {
                // Stored first so that the next get returns this exact wrapper rather than
                // rebuilding it from the reference.
                this._calculationBasisCategory = value;

                if (this._calculationBasisCategory != null)
                {
                    // A new ref object is created only when none exists; otherwise the existing
                    // ref is reused and its id and type are overwritten.
                    if (this.BusinessObject.CalculationBasisPayrollCategory == null)
                    {
                        this.BusinessObject.CalculationBasisPayrollCategory = this.DeductionService.GetNewDeductionCalculationBasisPayrollCategoryRef();
                    }

                    // A wrapper of any other subclass is still cached, but it leaves the
                    // reference's id and type unchanged.
                    if (this._calculationBasisCategory is UIHourlyWagesPayrollCategory)
                    {
                        this.BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId = this._calculationBasisCategory.Id;
                        this.BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum = DeductionCalculationBasisPayrollCategoryType.HourlyWagesCategory;
                    }
                    else if (this._calculationBasisCategory is UIWagesGroupPayrollCategory)
                    {
                        this.BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId = this._calculationBasisCategory.Id;
                        this.BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum = DeductionCalculationBasisPayrollCategoryType.WagesGroupCategory;
                    }
                }
                else
                {
                    // Clearing the wrapper also clears the stored reference, so the getter then
                    // returns null.
                    this.BusinessObject.CalculationBasisPayrollCategory = null;
                }
            }
        }

        public void InjectLimitedPayrollCategoryBusinessObject(IWagesPayrollCategory limitPayrollCategory, IWagesGroupPayrollCategory limitGroupPayrollCategory)
        {
            this._limitPayrollCategory = limitPayrollCategory;
            this._limitGroupPayrollCategory = limitGroupPayrollCategory;
        }

        [BusinessEntityPropertyMapping("LimitPayrollCategory")]
        public UIPayrollCategoryBase LimitPayrollCategory
        {
            get
            {
                // This builds only when a limit reference exists; reference types other than the
                // two cases leave the result null. The injected object is checked first here,
                // which gives the same outcome as the basis getter.
                if (this._limitCategory == null && this.BusinessObject.LimitPayrollCategory != null)
                {
                    switch (this.BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum)
                    {
                        case DeductionLimitPayrollCategoryType.HourlyWagesCategory:
                            if (this._limitPayrollCategory != null)
                            {
                                this._limitCategory = this.BuildUIObject<IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(this._limitPayrollCategory);
                            }
                            else
                            {
                                // Falls back to loading by the stored limit reference's id when no
                                // hourly wages object was injected.
                                this._limitCategory = this.BuildUIObject<IIntWagesPayrollCategoryService, IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(this.BusinessObject.LimitPayrollCategory.PayrollCategoryId);
                            }

                            break;
                        case DeductionLimitPayrollCategoryType.WagesGroupCategory:
                            if (this._limitGroupPayrollCategory != null)
                            {
                                this._limitCategory = this.BuildUIObject<IWagesGroupPayrollCategory, UIWagesGroupPayrollCategory>(this._limitGroupPayrollCategory);
                            }
                            else
                            {
                                // Falls back to loading the wage group by the stored id when no
                                // group object was injected.
                                this._limitCategory = this.BuildUIObject<IIntWagesGroupPayrollCategoryService, IWagesGroupPayrollCategory, UIWagesGroupPayrollCategory>(this.BusinessObject.LimitPayrollCategory.PayrollCategoryId);
                            }

                            break;
                    }
                }

                return this._limitCategory;
            }

            set
            {
                // Cached first so the getter returns this wrapper directly.
                this._limitCategory = value;

                if (this._limitCategory != null)
                {
                    // Reuses an existing limit ref and only creates one when the deduction has
                    // none.
                    if (this.BusinessObject.LimitPayrollCategory == null)
                    {
                        this.BusinessObject.LimitPayrollCategory = this.DeductionService.GetNewDeductionLimitPayrollCategoryRef();
                    }

                    if (this._limitCategory is UIHourlyWagesPayrollCategory)
                    {
                        this.BusinessObject.LimitPayrollCategory.PayrollCategoryId = this._limitCategory.Id;
                        this.BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum = DeductionLimitPayrollCategoryType.HourlyWagesCategory;
                    }
                    else if (this._limitCategory is UIWagesGroupPayrollCategory)
                    {
                        this.BusinessObject.LimitPayrollCategory.PayrollCategoryId = this._limitCategory.Id;
                        this.BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum = DeductionLimitPayrollCategoryType.WagesGroupCategory;
                    }
                }
                else
                {
                    // Removing the reference makes the getter return null until a new wrapper is
                    // assigned.
                    this.BusinessObject.LimitPayrollCategory = null;
                }
            }
        }

        private IIntDeductionPayrollCategoryService DeductionService
        {
            get
            {
                // Each access asks the context for a service instance. The setters use it only to
                // obtain fresh ref objects.
                return this.Context.CreateService<IIntDeductionPayrollCategoryService>(false);
            }
        }

        /// <summary>
        /// The single injected ref is reused as a scratch object for every comparison below, and
        /// the allowable list sets which rows the exemption list shows.
        /// </summary>
        public void InjectExemptBusinessObject(IDeductionExemptPayrollCategoryRef deductionExemptPayrollCategoryRef, IList<IDeductionExemptPayrollCategorySummary> allAllowableExemptions)
        {
            this._deductionExemptPayrollCategoryRef = deductionExemptPayrollCategoryRef;
            this._allAllowableExemptions = allAllowableExemptions;
        }

        [BusinessEntityPropertyMappingAttribute("ExemptTaxpayrollCategories")]
        public IList<UIExemptPayrollCategory> ExemptList
        {
            get
            {
                // A fresh list is built on every read, so changing the Selected flag on a returned
                // item has no effect on the deduction until the list is assigned back.
                var result = new List<UIExemptPayrollCategory>();
                var currentCategories = this.BusinessObject.ExemptTaxpayrollCategories;

                // If either injection is missing, an empty list is returned and no row shows as
                // selected.
                if (this._deductionExemptPayrollCategoryRef != null && this._allAllowableExemptions != null)
                {
                    foreach (var allowableExemption in this._allAllowableExemptions)
                    {
                        // The scratch ref is set to this row's id and type so that Contains can
                        // test it against the deduction's held refs, using the element equality of
                        // the ref type. For example, if the deduction holds id 7 of one type, only
                        // the allowable row with that id and type is marked selected.
                        this._deductionExemptPayrollCategoryRef.PayrollCategoryId = allowableExemption.PayrollCategoryId;
                        this._deductionExemptPayrollCategoryRef.PayrollCategoryTypeEnum = allowableExemption.PayrollCategoryTypeEnum;

                        result.Add(new UIExemptPayrollCategory(
                            allowableExemption.PayrollCategoryId,
                            (int)allowableExemption.PayrollCategoryTypeEnum,
                            allowableExemption.PayrollCategoryTypeEnum.ToString(),
                            allowableExemption.Description,
                            currentCategories.Contains(this._deductionExemptPayrollCategoryRef)));
                    }
                }

                return result;
            }

            set
            {
                // Clearing first means assigning a list with no selected rows removes every
                // exemption; a null value throws on the Where below.
                this.BusinessObject.ExemptTaxpayrollCategories.Clear();

                foreach (var exemptPayrollCategoryAdd in value.Where(e => e.Selected))
                {
                    // Each added item is a new ref; the injected one is only the lookup key.
                    if (this._deductionExemptPayrollCategoryRef == null)
                    {
                        // If no ref was injected, this returns before adding anything, after the
                        // clear above, so the deduction is left with no exemptions.
                        return;
                    }
                    var addItem = this.DeductionService.GetNewDeductionExemptPayrollCategoryRef();

                    addItem.PayrollCategoryId = exemptPayrollCategoryAdd.PayrollCategoryId;
                    // Casts the numeric type back to the enum, reversing the int cast made in the
                    // getter.
                    addItem.PayrollCategoryTypeEnum = (DeductionExemptPayrollCategoryType)exemptPayrollCategoryAdd.PayrollCategoryType;
                    this.BusinessObject.ExemptTaxpayrollCategories.Add(addItem);
                }
            }
        }

        /// <summary>
        /// Builds a basic ref for this category's id as a deduction, then returns a read-only copy
        /// of the ids of employees who have a deduction detail line for it.
        /// </summary>
        protected override System.Collections.ObjectModel.ReadOnlyCollection<int> GetInitialSelectedEmployees(IIntEmployeePayrollDetailsService payrollDetailsService)
        {
            var deductionPayrollCategoryRef = payrollDetailsService.GetNewBasicPayrollCategoryRefVO(this.Id, PayrollCategoryType.DeductionPayrollCategory);
            return new List<int>(payrollDetailsService.GetEmployeesWithDeductionDetailLine(deductionPayrollCategoryRef)).AsReadOnly();
        }
    }
}
