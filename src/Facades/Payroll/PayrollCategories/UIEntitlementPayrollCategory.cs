/*
 * Wraps an entitlement payroll category business object for editing in the UI, passing most
 * properties straight through to it while keeping a few UI-side caches. The calculation basis
 * category, the exemption list and the selected employees are each built lazily on first read from
 * services obtained through the context, unless an Inject method has already supplied them.
 * Setting the calculation basis writes an id and type reference back into the business object, and
 * moving the basis away from percent of wages clears its exemptions. The exemption list pairs
 * every allowable exemption with a flag saying whether the business object already holds it.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll;
using VALNEVIK.Huxley.UI.Model.Facades.Cards.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Data.Cards.PayrollAU;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    /// <summary>
    /// <see cref="UIEntitlementPayrollCategory"/> is the user interface object associated with <see cref="UIPayrollCategoryBase"/> 
    /// of the type <see cref="IEntitlementPayrollCategory"/>. It handles all of the UI logic associated with a Entitlement Payroll Category
    /// </summary>
    public class UIEntitlementPayrollCategory : UIPayrollCategory, IUIEntity<IEntitlementPayrollCategory>
    {
        /// <summary>
        /// Cached UI wrapper for the basis category; while null, the getter builds it from the
        /// business object's reference on the next read.
        /// </summary>
        private UIPayrollCategoryBase _calculationBasisCategory;
        /// <summary>
        /// Reference object used as a probe when testing exemption membership; fetched once from
        /// the service or supplied by InjectNewExemptionPayrollCategoryRef.
        /// </summary>
        private IEntitlementExemptPayrollCategoryRef _newExemptionPayrollCategoryRef;
        /// <summary>
        /// Employee ids selected for this category; while null they are loaded from the payroll
        /// details service.
        /// </summary>
        private IEnumerable<int> _selectedEmployees;


        public UIEntitlementPayrollCategory(IPayrollCategory payrollCategory) : base(payrollCategory)
        {
        }

        /// <summary>
        /// Gets the business object (Entitlement Payroll Category) of this instance
        /// </summary>
        /// <value>An instance of <see cref="IEntitlementPayrollCategory"/>.</value>
        public new IEntitlementPayrollCategory BusinessObject
        {
            // Yields null when the base business object is not an entitlement category, in which
            // case the pass-through properties below throw when dereferencing it.
            get { return base.BusinessObject as IEntitlementPayrollCategory; }
        }

        public void InjectBusinessObject(IEntitlementPayrollCategory businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Entitlement Category Name
        /// </summary>
        /// <value>Entitlement Category Name</value>
        [BusinessEntityPropertyMapping("Description")]
        public string CategoryName
        {
            get { return ((IPayrollCategoryBase)BusinessObject).Description; }
            // Leading and trailing whitespace is removed before storing; a null value throws on
            // Trim.
            set { ((IPayrollCategoryBase)BusinessObject).Description = value.Trim(); }
        }

        /// <summary>
        /// Percentage of the calculation basis when Basis Type is Percentage
        /// </summary>
        /// <value>Calculation Basis Percentage</value>
        public decimal CalculationBasisPercentage
        {
            get { return BusinessObject.CalculationBasisPercentage; }
            set { BusinessObject.CalculationBasisPercentage = value; } 
        }

        /// <summary>
        /// Entitlement Calculation Basis.
        /// </summary>
        /// <value>Payroll Category Calculation Basis.</value>
        public int CalculationBasis
        {
            // Exposed as an int and cast back to the enum in the setter without a range check, so
            // any integer is stored as given.
            get { return (int)BusinessObject.CalculationBasis; }
            set 
            { 
                BusinessObject.CalculationBasis = (EntitlementCalculationBasis) value;

                // Exemptions are kept only while the basis is PercentOfWages; any other basis
                // empties the business object's exempt list, while the already built ExemptListIds
                // cache is left as it was.
                if (BusinessObject.CalculationBasis != EntitlementCalculationBasis.PercentOfWages)
                    BusinessObject.ExemptPayrollCategories.Clear(); 
            }
        }

        /// <summary>
        /// Entitlement Calculation Basis Period.
        /// </summary>
        /// <value>Payroll Category Calculation Basis Period.</value>
        public PayrollLimitBasisPeriod CalculationBasisPeriod
        {
            get { return BusinessObject.CalculationBasisPeriod; }
            set { BusinessObject.CalculationBasisPeriod = value; }
        }

        /// <summary>
        /// Entitlement Calculation Basis Hours.
        /// </summary>
        /// <value>Payroll Category Calculation Basis Hours.</value>
        public decimal CalculationBasisHours
        {
            get { return BusinessObject.CalculationBasisHours; }
            set { BusinessObject.CalculationBasisHours = value; }
        }

        /// <summary>
        /// Gets or sets the flag that identifies if the totals of this Entitlements will be printed on pay advice
        /// </summary>
        /// <value>True if the entitlements must be printed; False otherwise.</value>
        public bool PrintOnPayAdvice
        {
            get { return BusinessObject.PrintOnPayAdvice; }
            set { BusinessObject.PrintOnPayAdvice = value; }
        }

        /// <summary>
        /// Gets or sets the flag that identifies if this entitlement wil be carried over to 
        /// the next period after a Year End.
        /// </summary>
        /// <value>True if the entitlements must be carried over; False otherwise.</value>
        public bool EndYearCarryOverEntitlement
        {
            get { return BusinessObject.EndYearCarryOverEntitlement; }
            set { BusinessObject.EndYearCarryOverEntitlement = value; }
        }

        /// <summary>
        /// Lets a caller supply an already loaded basis category instead of the lazy service
        /// lookup: wages categories become UIHourlyWagesPayrollCategory and hourly groups
        /// UIHourlyGroupPayrollCategory, while any other type leaves the cache unchanged. The
        /// business object's reference is not touched here.
        /// </summary>
        public void InjectCalculationBasisCategory(IPayrollCategoryBase payrollCategory)
        {
            if (payrollCategory is IWagesPayrollCategory)
            {
                _calculationBasisCategory = BuildUIObject<IWagesPayrollCategory, UIHourlyWagesPayrollCategory>((IWagesPayrollCategory)payrollCategory);
            }
            else if (payrollCategory is IHourlyGroupPayrollCategory)
            {
                _calculationBasisCategory = BuildUIObject<IHourlyGroupPayrollCategory, UIHourlyGroupPayrollCategory>((IHourlyGroupPayrollCategory)payrollCategory);
            }
        }

        /// <summary>
        /// Gets or sets the Basis Category for the Entitlement
        /// </summary>
        /// <value>Basis Category.</value>
        [BusinessEntityPropertyMapping("CalculationBasisPayrollCategory")]
        public UIPayrollCategoryBase CalculationBasisCategory
        {
            get
            {
                // Built only when nothing is cached and the business object holds a reference; the
                // reference's type picks which service loads the category by its id.
                if (_calculationBasisCategory == null && BusinessObject.CalculationBasisPayrollCategory != null)
                {
                    if (BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum ==
                        EntitlementCalculationBasisPayrollCategoryType.Wages)
                    {
                        _calculationBasisCategory =  BuildUIObject<IIntWagesPayrollCategoryService, IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(
                            BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
                    }
                    else if (BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum ==
                             EntitlementCalculationBasisPayrollCategoryType.HourlyGroup)
                    {
                        _calculationBasisCategory = BuildUIObject<IIntHourlyGroupPayrollCategoryService, IHourlyGroupPayrollCategory, UIHourlyGroupPayrollCategory>(
                            BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId);
                    }
                }

                // Stays null when there is no reference or its type is neither Wages nor
                // HourlyGroup.
                return _calculationBasisCategory;
            }
            set 
            { 
                _calculationBasisCategory = value;

                if (value != null)
                {
                    // The reference object comes from the service the first time a basis is
                    // chosen; after that the existing one is reused and its fields overwritten.
                    if (BusinessObject.CalculationBasisPayrollCategory == null)
                    {
                        BusinessObject.CalculationBasisPayrollCategory = EntitlementService.GetNewCalculationBasisPayrollCategoryRef();
                    }

                    // A wrapper of any other type is still cached but leaves the reference's id
                    // and type as they were, which for a newly created reference means whatever
                    // the service returned.
                    if (value as UIHourlyWagesPayrollCategory != null)
                    {
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId = ((UIHourlyWagesPayrollCategory) value).Id;
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum =
                            EntitlementCalculationBasisPayrollCategoryType.Wages;

                    }
                    else if (value as UIHourlyGroupPayrollCategory != null)
                    {
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryId =
                            ((UIHourlyGroupPayrollCategory) value).Id;
                        BusinessObject.CalculationBasisPayrollCategory.PayrollCategoryTypeEnum =
                            EntitlementCalculationBasisPayrollCategoryType.HourlyGroup;
                    }
                }
                else
                {
                    // Removing the basis drops the reference entirely, so the getter returns null
                    // until a new basis is set.
                    BusinessObject.CalculationBasisPayrollCategory = null;
                }
            }
        }

        /// <summary>
        /// Gets the Linked Wages Category Ids to set the Entitlement Maintenance as linked
        /// </summary>
        /// <value>Collection of Wages Categories Ids linked to the Entitlement Maintenance.</value>
        public IEnumerable<int> LinkedWagesCategoryIds
        {
            get { return BusinessObject.LinkedWagesCategoryIds; }
            set
            {
                // Replaces the contents of the business object's collection in place rather than
                // swapping the collection itself; a null value throws in the foreach.
                BusinessObject.LinkedWagesCategoryIds.Clear();
                foreach (int categoryId in value)
                {
                    BusinessObject.LinkedWagesCategoryIds.Add(categoryId);
                }
            }
        }

        private IEntitlementPayrollCategoryService EntitlementService
        {
            // Resolved through the context each time this property is read.
            get { return Context.CreateService<IEntitlementPayrollCategoryService>(false); }
        }

        [BusinessEntityPropertyMapping("ExemptPayrollCategories")]
        public IList<UIExemptPayrollCategory> ExemptList
        {
            get
            {
                // ExemptListIds doubles as the cache, so setting it to null forces a rebuild from
                // the service on the next read.
                if (ExemptListIds == null)
                {
                    ExemptListIds = new List<UIExemptPayrollCategory>();

                    var initialList = BusinessObject.ExemptPayrollCategories;

                    // One reference object is reused for every candidate: its id and type are
                    // overwritten and then passed to Contains, so selection depends on how the
                    // business object's collection compares references. For example, if the
                    // business object holds the exemption with id 5 and type Wages, the candidate
                    // with id 5 and type Wages is marked selected.
                    var exemptionRef = GetNewExemptionPayrollCategoryRef();

                    var possibleExemptions = EntitlementService.GetAllAllowableExemptions();

                    foreach (var possibleExemption in possibleExemptions)
                    {
                        exemptionRef.PayrollCategoryId = possibleExemption.PayrollCategoryId;
                        exemptionRef.PayrollCategoryTypeEnum = possibleExemption.PayrollCategoryTypeEnum;

                        // The type is passed both as its integer value and as its enum name,
                        // followed by the description and the selection flag.
                        ExemptListIds.Add(new UIExemptPayrollCategory(possibleExemption.PayrollCategoryId,
                            (int) possibleExemption.PayrollCategoryTypeEnum, possibleExemption.PayrollCategoryTypeEnum.ToString(), possibleExemption.Description,
                            initialList.Contains(exemptionRef)));
                    }
                }
                return ExemptListIds;
            }
            set
            {
                // Assigning replaces only the cache; BusinessObject.ExemptPayrollCategories is not
                // updated from it.
                ExemptListIds = value;
            }

        }

        private IEntitlementExemptPayrollCategoryRef GetNewExemptionPayrollCategoryRef()
        {
            // Fetched from the service at most once and kept for every later rebuild of the
            // exemption list.
            return _newExemptionPayrollCategoryRef ?? (_newExemptionPayrollCategoryRef = EntitlementService.GetNewExemptionPayrollCategoryRef());
        }

        /// <summary>
        /// Takes effect for ExemptList only if called before the list is first built, since the
        /// probe reference is read only during that build.
        /// </summary>
        public void InjectNewExemptionPayrollCategoryRef(IEntitlementExemptPayrollCategoryRef newExemptionPayrollCategoryRef)
        {
            _newExemptionPayrollCategoryRef = newExemptionPayrollCategoryRef;
        }

        /// <summary>
        /// Backing store and cache for ExemptList; null means not yet built.
        /// </summary>
        public IList<UIExemptPayrollCategory> ExemptListIds { get; set; }
        
        /// <summary>
        /// Supplies the employee selection up front so GetInitialSelectedEmployees skips the
        /// service lookup; passing null restores the lookup.
        /// </summary>
        public void InjectSelectedEmployees(IEnumerable<int> selectedEmployees)
        {
            _selectedEmployees = selectedEmployees;
        }

        protected override System.Collections.ObjectModel.ReadOnlyCollection<int> GetInitialSelectedEmployees(IIntEmployeePayrollDetailsService payrollDetailsService)
        {
            if (_selectedEmployees == null)
            {
                // Builds a reference from this category's Id with the Entitlement type and asks
                // which employees have an entitlement detail line for it; the result is cached in
                // _selectedEmployees.
                var newRefPayrollCategoryRef =
                    payrollDetailsService.GetNewBasicPayrollCategoryRefVO(Id, PayrollCategoryType.Entitlement);

                _selectedEmployees = payrollDetailsService.GetEmployeesWithEntitlementDetailLine(newRefPayrollCategoryRef);
            }

            // Returns a new read-only copy on each call, so callers cannot alter the cached
            // sequence through it.
            return _selectedEmployees.ToList().AsReadOnly();
        }
    }
}
