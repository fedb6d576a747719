/*
 * Wraps an expense payroll category business object for the UI layer. Most properties read and
 * write the business object directly, and enum values are converted to and from ints. The expense
 * account, calculation-basis category and limit category are built lazily from ids on the business
 * object and cached in fields. Setting one of them writes its id, and a type tag for the two
 * categories, back to the business object. The Inject methods fill these caches up front and skip
 * the service lookups. The exemption list and the initially selected employees are also built once
 * and kept until replaced.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.API.Services.ServiceArguments;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using CategoryType = VALNEVIK.Huxley.API.Entities.PayrollAU.PayrollCategoryType;
using ExpenseCategoryType = VALNEVIK.Huxley.API.Enums.ExpenseCalculationBasisPayrollCategoryType;
using ExpenseLimitCategoryType = VALNEVIK.Huxley.API.Enums.ExpenseLimitPayrollCategoryType;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    /// <summary>
    /// The UI object keeps no copy of the mapped values; it holds only lazily built related objects
    /// and lists, so the business object stays the single source for stored data.
    /// </summary>
    public class UIExpensePayrollCategory : UIPayrollCategory, IUIEntity<IExpensePayrollCategory>
    {
        /// <summary>
        /// Caches for the related UI objects. A non-null cache is returned as is, so the business
        /// object ids are read only on first access after the cache is empty.
        /// </summary>
        private UIAccount _expenseAccount;
        private UIPayrollCategoryBase _calculationBasisCategory;
        private UIPayrollCategoryBase _limitCategory;

        /// <summary>
        /// Scratch ref reused for every membership test in ExemptList. It is created once through
        /// the service unless it was supplied beforehand by InjectNewExemptionPayrollCategoryRef.
        /// </summary>
        private IExpenseExemptPayrollCategoryRef _newExemptionPayrollCategoryRef;
        /// <summary>
        /// A null value means not loaded yet. GetInitialSelectedEmployees then asks the payroll
        /// details service and keeps the answer here.
        /// </summary>
        private IEnumerable<int> _selectedEmployees;

        public UIExpensePayrollCategory(IExpensePayrollCategory payrollCategory)
            : base(payrollCategory)
        {
        }

        #region Mapped Properties

        /// <summary>
        /// The 'as' cast gives null if the base holds some other entity type, and then every mapped
        /// property below throws NullReferenceException.
        /// </summary>
        public new IExpensePayrollCategory BusinessObject
        {
            get { return base.BusinessObject as IExpensePayrollCategory; }
        }

        public void InjectBusinessObject(IExpensePayrollCategory businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// These pass-through properties do no validation or rounding; any decimal or enum value is
        /// stored on the business object unchanged.
        /// </summary>
        public decimal CalculationBasisPercentage
        {
            get { return BusinessObject.CalculationBasisPercentage; }
            set { BusinessObject.CalculationBasisPercentage = value; }
        }

        public decimal CalculationBasisAmount
        {
            get { return BusinessObject.CalculationBasisAmount; }
            set { BusinessObject.CalculationBasisAmount = value; }
        }

        public ExpenseCalculationBasisPeriod CalculationBasisPeriod
        {
            get { return BusinessObject.CalculationBasisPeriod; }
            set { BusinessObject.CalculationBasisPeriod = value; }
        }

        public decimal LimitPercentage
        {
            get { return BusinessObject.LimitPercentage; }
            set { BusinessObject.LimitPercentage = value; }
        }

        public decimal LimitAmount
        {
            get { return BusinessObject.LimitAmount; }
            set { BusinessObject.LimitAmount = value; }
        }

        public PayrollLimitBasisPeriod LimitBasisPeriod
        {
            get { return BusinessObject.LimitBasisPeriod; }
            set { BusinessObject.LimitBasisPeriod = value; }
        }

        /// <summary>
        /// The business enum is exposed as an int. Casting an int to an enum in C# does not check
        /// the range, so an out-of-range number is stored as given.
        /// </summary>
        public int CalculationBasis
        {
            get { return (int) BusinessObject.CalculationBasis; }
            set
            {
                BusinessObject.CalculationBasis = (ExpenseCalculationBasis) value;
                // A Fixed basis clears the exempt wages categories on the business object. The
                // cached ExemptListIds is not rebuilt here, so its selection flags stay as they
                // were until that list is reset to null.
                if (BusinessObject.CalculationBasis == ExpenseCalculationBasis.Fixed)
                    BusinessObject.ExemptWagesPayrollCategories.Clear();
            }
        }

        public int LimitType
        {
            get { return (int) BusinessObject.LimitType; }
            // Same unchecked int-to-enum cast as CalculationBasis, with no side effects on other
            // properties.
            set { BusinessObject.LimitType = (PayrollCategoryLimit) value; }
        }

        public bool PrintOnPayAdvice
        {
            get { return BusinessObject.PrintOnPayAdvice; }
            set { BusinessObject.PrintOnPayAdvice = value; }
        }

        public decimal Threshold
        {
            get { return BusinessObject.Threshold; }
            set { BusinessObject.Threshold = value; }
        }

        [BusinessEntityPropertyMapping("Description")]
        public string CategoryName
        {
            get { return BusinessObject.Description; }
            // Trim strips leading and trailing whitespace, so " Car " is stored as "Car". A null
            // value throws NullReferenceException from Trim.
            set { BusinessObject.Description = value.Trim(); }
        }

        #endregion

        #region Properties requiring custom mapping

        [BusinessEntityPropertyMapping("ExpenseAccountId")]
        public UIAccount ExpenseAccount
        {
            get
            {
                // Built only on first access. After that the cached account is returned even if
                // ExpenseAccountId on the business object is changed elsewhere.
                if (_expenseAccount == null)
                    _expenseAccount = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.ExpenseAccountId);

                return _expenseAccount;
            }
            set
            {
                // The cache and the id are updated together, so the getter and the business object
                // agree. Passing null clears both.
                _expenseAccount = value;
                if (value != null)
                    BusinessObject.ExpenseAccountId = value.Id;
                else
                    BusinessObject.ExpenseAccountId = null;
            }
        }

        private IIntExpensePayrollCategoryService ExpenseService
        {
            // Each access asks the context for a service, so callers that use it in a loop request
            // it once per use.
            get { return Context.CreateService<IIntExpensePayrollCategoryService>(); }
        }

        /// <summary>
        /// Fills the cache directly from an already loaded entity and does not touch the business
        /// object's ref. Wages entities become UIHourlyWagesPayrollCategory. An entity of none of
        /// the five listed kinds leaves any earlier cached value in place.
        /// </summary>
        public void InjectCalculationBasisCategory(IPayrollCategoryBase payrollCategory)
        {
            // The first matching type test wins, because each branch returns straight after
            // assigning.
            if (payrollCategory is IWagesPayrollCategory)
            {
                _calculationBasisCategory = BuildUIObject<IWagesPayrollCategory, UIHourlyWagesPayrollCategory>((IWagesPayrollCategory) payrollCategory);
                return;
            }

            if (payrollCategory is IWagesGroupPayrollCategory)
            {
                _calculationBasisCategory = BuildUIObject<IWagesGroupPayrollCategory, UIWagesGroupPayrollCategory>((IWagesGroupPayrollCategory) payrollCategory);
                return;
            }

            if (payrollCategory is IDeductionPayrollCategory)
            {
                _calculationBasisCategory = BuildUIObject<IDeductionPayrollCategory, UIDeductionPayrollCategory>((IDeductionPayrollCategory) payrollCategory);
                return;
            }

            if (payrollCategory is ISuperannuationDeductionBeforeTaxPayrollCategory)
            {
                _calculationBasisCategory = BuildUIObject<ISuperannuationDeductionBeforeTaxPayrollCategory, UISuperannuationDeductionBeforeTaxPayrollCategory>(
                    (ISuperannuationDeductionBeforeTaxPayrollCategory) payrollCategory);
                return;
            }

            if (payrollCategory is ISuperannuationDeductionAfterTaxPayrollCategory)
                _calculationBasisCategory = BuildUIObject<ISuperannuationDeductionAfterTaxPayrollCategory, UISuperannuationDeductionAfterTaxPayrollCategory>(
                    (ISuperannuationDeductionAfterTaxPayrollCategory) payrollCategory);
        }

        /// <summary>
        /// Mirrors InjectCalculationBasisCategory for the limit cache, with the same type mapping
        /// and the same no-match behaviour.
        /// </summary>
        public void InjectLimitPayrollCategory(IPayrollCategoryBase payrollCategory)
        {
            if (payrollCategory is IWagesPayrollCategory)
            {
                _limitCategory = BuildUIObject<IWagesPayrollCategory, UIHourlyWagesPayrollCategory>((IWagesPayrollCategory) payrollCategory);
                return;
            }

            if (payrollCategory is IWagesGroupPayrollCategory)
            {
                _limitCategory = BuildUIObject<IWagesGroupPayrollCategory, UIWagesGroupPayrollCategory>((IWagesGroupPayrollCategory) payrollCategory);
                return;
            }

            if (payrollCategory is IDeductionPayrollCategory)
            {
                _limitCategory = BuildUIObject<IDeductionPayrollCategory, UIDeductionPayrollCategory>((IDeductionPayrollCategory) payrollCategory);
                return;
            }

            if (payrollCategory is ISuperannuationDeductionBeforeTaxPayrollCategory)
            {
                _limitCategory = BuildUIObject<ISuperannuationDeductionBeforeTaxPayrollCategory, UISuperannuationDeductionBeforeTaxPayrollCategory>(
                    (ISuperannuationDeductionBeforeTaxPayrollCategory) payrollCategory);
                return;
            }

            if (payrollCategory is ISuperannuationDeductionAfterTaxPayrollCategory)
                _limitCategory = BuildUIObject<ISuperannuationDeductionAfterTaxPayrollCategory, UISuperannuationDeductionAfterTaxPayrollCategory>(
                    (ISuperannuationDeductionAfterTaxPayrollCategory) payrollCategory);
        }

        [BusinessEntityPropertyMapping("CalculationBasisPayrollCategory")]
        public UIPayrollCategoryBase CalculationBasisPayrollCategory
        {
            get
            {
                // The switch runs only while the cache is empty and a ref exists. The ref's type
                // tag picks the service and UI wrapper, and its PayrollCategoryId is the id to
                // load. For example, a ref tagged PayrollCategoryDeductionCategory with id 7 loads
                // deduction 7 as a UIDeductionPayrollCategory.
                if (_calculationBasisCategory == null && BusinessObject.CalculationBasisPayrollCategory != null)
                {
                    // As in the limit getter, with no basis category ref on the business object
                    // this returns null without calling any service. A type not listed in
                    // the switch leaves the cache null and returns null.
                    switch (BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum)
                    {
                        case ExpenseCategoryType.PayrollCategoryWagesCategory:
                            _calculationBasisCategory = BuildUIObject<IIntWagesPayrollCategoryService, IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(
                                BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
                            break;
                        case ExpenseCategoryType.PayrollCategoryDeductionCategory:
                            _calculationBasisCategory = BuildUIObject<IIntDeductionPayrollCategoryService, IDeductionPayrollCategory, UIDeductionPayrollCategory>(
                                BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
                            break;
                        case ExpenseCategoryType.PayrollCategoryWagesGroupCategory:
                            _calculationBasisCategory = BuildUIObject<IIntWagesGroupPayrollCategoryService, IWagesGroupPayrollCategory, UIWagesGroupPayrollCategory>(
                                BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
                            break;
                        case ExpenseCategoryType.SuperannuationDeductionBeforeTax:
                            _calculationBasisCategory =
                                BuildUIObject<IIntSuperannuationDeductionBeforeTaxPayrollCategoryService, ISuperannuationDeductionBeforeTaxPayrollCategory,
                                    UISuperannuationDeductionBeforeTaxPayrollCategory>(BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
                            break;
                        case ExpenseCategoryType.SuperannuationDeductionAfterTax:
                            _calculationBasisCategory =
                                BuildUIObject<IIntSuperannuationDeductionAfterTaxPayrollCategoryService, ISuperannuationDeductionAfterTaxPayrollCategory,
                                    UISuperannuationDeductionAfterTaxPayrollCategory>(BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
                            break;
                    }
                }

                return _calculationBasisCategory;
            }
            set
            {
                // The cache is set first, so the getter returns this exact object afterwards and
                // does not reload it.
                _calculationBasisCategory = value;
                if (_calculationBasisCategory != null)
                {
                    // A missing ref is created through the service before its fields are written.
                    // An existing ref is updated in place, not replaced.
                    if (BusinessObject.CalculationBasisPayrollCategory == null)
                        BusinessObject.CalculationBasisPayrollCategory = ExpenseService.GetNewExpenseCalculationBasisPayrollCategoryRef();

                    // The UI wrapper's runtime type decides the type tag written, which is the
                    // reverse of the getter's switch. A wrapper of another type leaves a newly
                    // created ref with its default id and tag, or an existing ref unchanged.
                    if (_calculationBasisCategory is UIHourlyWagesPayrollCategory)
                    {
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId = _calculationBasisCategory.Id;
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum = ExpenseCategoryType.PayrollCategoryWagesCategory;
                    }
                    else if (_calculationBasisCategory is UIDeductionPayrollCategory)
                    {
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId = _calculationBasisCategory.Id;
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum = ExpenseCategoryType.PayrollCategoryDeductionCategory;
                    }
                    else if (_calculationBasisCategory is UIWagesGroupPayrollCategory)
                    {
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId = _calculationBasisCategory.Id;
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum = ExpenseCategoryType.PayrollCategoryWagesGroupCategory;
                    }
                    else if (_calculationBasisCategory is UISuperannuationDeductionBeforeTaxPayrollCategory)
                    {
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId = _calculationBasisCategory.Id;
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum = ExpenseCategoryType.SuperannuationDeductionBeforeTax;
                    }
                    else if (_calculationBasisCategory is UISuperannuationDeductionAfterTaxPayrollCategory)
                    {
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId = _calculationBasisCategory.Id;
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum = ExpenseCategoryType.SuperannuationDeductionAfterTax;
                    }
                }
                else
                {
                    // Clearing the UI value drops the whole ref, so the getter then returns
                    // null.
                    BusinessObject.CalculationBasisPayrollCategory = null;
                }
            }
        }

        [BusinessEntityPropertyMapping("LimitPayrollCategory")]
        public UIPayrollCategoryBase LimitPayrollCategory
        {
            get
            {
                // Same lazy lookup as CalculationBasisPayrollCategory, keyed on the limit ref and
                // the limit enum. An unlisted tag leaves the cache null and returns null.
                if (_limitCategory == null && BusinessObject.LimitPayrollCategory != null)
                {
                    switch (BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum)
                    {
                        case ExpenseLimitCategoryType.PayrollCategoryWagesCategory:
                            _limitCategory =
                                BuildUIObject<IIntWagesPayrollCategoryService, IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(
                                    BusinessObject.LimitPayrollCategory.PayrollCategoryId);
                            break;
                        case ExpenseLimitCategoryType.PayrollCategoryDeductionCategory:
                            _limitCategory =
                                BuildUIObject<IIntDeductionPayrollCategoryService, IDeductionPayrollCategory, UIDeductionPayrollCategory>(
                                    BusinessObject.LimitPayrollCategory.PayrollCategoryId);
                            break;
                        case ExpenseLimitCategoryType.PayrollCategoryWagesGroupCategory:
                            _limitCategory =
                                BuildUIObject<IIntWagesGroupPayrollCategoryService, IWagesGroupPayrollCategory, UIWagesGroupPayrollCategory>(
                                    BusinessObject.LimitPayrollCategory.PayrollCategoryId);
                            break;
                        case ExpenseLimitCategoryType.SuperannuationDeductionBeforeTax:
                            _limitCategory =
                                BuildUIObject<IIntSuperannuationDeductionBeforeTaxPayrollCategoryService, ISuperannuationDeductionBeforeTaxPayrollCategory,
                                    UISuperannuationDeductionBeforeTaxPayrollCategory>(BusinessObject.LimitPayrollCategory.PayrollCategoryId);
                            break;
                        case ExpenseLimitCategoryType.SuperannuationDeductionAfterTax:
                            _limitCategory =
                                BuildUIObject<IIntSuperannuationDeductionAfterTaxPayrollCategoryService, ISuperannuationDeductionAfterTaxPayrollCategory,
                                    UISuperannuationDeductionAfterTaxPayrollCategory>(BusinessObject.LimitPayrollCategory.PayrollCategoryId);
                            break;
                    }
                }

                return _limitCategory;
            }
            set
            {
                // Mirrors the calculation-basis setter. The ref is created through the service
                // when missing, updated in place when present, and dropped entirely when the value
                // is null.
                _limitCategory = value;
                if (_limitCategory != null)
                {
                    if (BusinessObject.LimitPayrollCategory == null)
                        BusinessObject.LimitPayrollCategory = ExpenseService.GetNewExpenseLimitPayrollCategoryRef();

                    if (_limitCategory is UIHourlyWagesPayrollCategory)
                    {
                        BusinessObject.LimitPayrollCategory.PayrollCategoryId = _limitCategory.Id;
                        BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum = ExpenseLimitCategoryType.PayrollCategoryWagesCategory;
                    }
                    else if (_limitCategory is UIDeductionPayrollCategory)
                    {
                        BusinessObject.LimitPayrollCategory.PayrollCategoryId = _limitCategory.Id;
                        BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum = ExpenseLimitCategoryType.PayrollCategoryDeductionCategory;
                    }
                    else if (_limitCategory is UIWagesGroupPayrollCategory)
                    {
                        BusinessObject.LimitPayrollCategory.PayrollCategoryId = _limitCategory.Id;
                        BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum = ExpenseLimitCategoryType.PayrollCategoryWagesGroupCategory;
                    }
                    else if (_limitCategory is UISuperannuationDeductionBeforeTaxPayrollCategory)
                    {
                        BusinessObject.LimitPayrollCategory.PayrollCategoryId = _limitCategory.Id;
                        BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum = ExpenseLimitCategoryType.SuperannuationDeductionBeforeTax;
                    }
                    else if (_limitCategory is UISuperannuationDeductionAfterTaxPayrollCategory)
                    {
                        BusinessObject.LimitPayrollCategory.PayrollCategoryId = _limitCategory.Id;
                        BusinessObject.LimitPayrollCategory.PayrollCategoryTypeEnum = ExpenseLimitCategoryType.SuperannuationDeductionAfterTax;
                    }
                }
                else
                {
                    BusinessObject.LimitPayrollCategory = null;
                }
            }
        }

        /// <summary>
        /// Backing list for ExemptList. A null value means it has not been built, so assigning null
        /// forces the next ExemptList read to rebuild it from the services.
        /// </summary>
        public IList<UIExemptPayrollCategory> ExemptListIds { get; set; }

        [BusinessEntityPropertyMapping("ExemptWagesPayrollCategories")]
        public IList<UIExemptPayrollCategory> ExemptList
        {
            get
            {
                // Built once per null backing list. Later changes to the business object's exempt
                // categories are not reflected until ExemptListIds is reset to null.
                if (ExemptListIds == null)
                {
                    ExemptListIds = new List<UIExemptPayrollCategory>();

                    var exemptCategories = BusinessObject.ExemptWagesPayrollCategories;
                    // One ref object is reused for every exemption. It is overwritten with each
                    // exemption's id and type and used only as the argument to Contains, so the
                    // selected flag depends on how that collection's Contains compares it to the
                    // refs it holds.
                    var exemptPayrollCategory = GetNewExemptionPayrollCategoryRef();

                    // Every allowable exemption gets one entry. The selected flag marks those
                    // already present on the business object, so the list shows both chosen and
                    // unchosen options.
                    foreach (var exemptionCategory in ExpenseService.GetAllAllowableExemptions())
                    {
                        exemptPayrollCategory.PayrollCategoryId = exemptionCategory.PayrollCategoryId;
                        exemptPayrollCategory.PayrollCategoryTypeEnum = exemptionCategory.PayrollCategoryTypeEnum;
                        // The arguments are the id, the type as an int, the enum name as text, the
                        // description, and whether the exemption is currently selected.
                        ExemptListIds.Add(new UIExemptPayrollCategory(
                            exemptionCategory.PayrollCategoryId,
                            (int) exemptionCategory.PayrollCategoryTypeEnum,
                            exemptionCategory.PayrollCategoryTypeEnum.ToString(),
                            exemptionCategory.Description,
                            exemptCategories.Contains(exemptPayrollCategory)
                            ));
                    }
                }

                return ExemptListIds;
            }
            // The setter replaces only the UI list. The getter returns whatever list was assigned,
            // without rebuilding it.
            set { ExemptListIds = value; }
        }

        private IExpenseExemptPayrollCategoryRef GetNewExemptionPayrollCategoryRef()
        {
            // The first call creates the ref and stores it. Later calls return that same instance,
            // as does any ref injected earlier.
            return _newExemptionPayrollCategoryRef ?? (_newExemptionPayrollCategoryRef = ExpenseService.GetNewExpenseExemptPayrollCategoryRef());
        }

        /// <summary>
        /// A ref supplied here is used by ExemptList in place of the service-created one. It only
        /// takes effect if it is set before ExemptList first builds its list.
        /// </summary>
        public void InjectNewExemptionPayrollCategoryRef(IExpenseExemptPayrollCategoryRef newExemptionPayrollCategoryRef)
        {
            _newExemptionPayrollCategoryRef = newExemptionPayrollCategoryRef;
        }

        /// <summary>
        /// A list supplied here takes precedence over the service lookup in
        /// GetInitialSelectedEmployees, because that method queries only when this field is null.
        /// </summary>
        public void InjectSelectedEmployees(IEnumerable<int> selectedEmployees)
        {
            _selectedEmployees = selectedEmployees;
        }

        #endregion

        #region Entitlements

        /// <summary>
        /// Supplies the base class with the employees initially selected for this category, and
        /// queries the service at most once per instance.
        /// </summary>
        protected override ReadOnlyCollection<int> GetInitialSelectedEmployees(IIntEmployeePayrollDetailsService payrollDetailsService)
        {
            if (_selectedEmployees == null)
            {
                // The lookup key pairs this category's Id with the Expense category type.
                // GetEmployeesWithExpenseDetailLine then returns the ids of employees who already
                // have an expense detail line for it.
                var basicPayrollCategoryRef = payrollDetailsService.GetNewBasicPayrollCategoryRefVO(Id, CategoryType.Expense);
                _selectedEmployees = payrollDetailsService.GetEmployeesWithExpenseDetailLine(basicPayrollCategoryRef);
            }

            // ToList copies the ids on each call, so later changes to the stored sequence do not
            // alter collections already returned. An empty sequence yields an empty read-only
            // collection.
            return _selectedEmployees.ToList().AsReadOnly();
        }

        #endregion
    }
}
