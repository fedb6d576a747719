/*
 * Adapts an hourly wages payroll category business object for the UI. Most properties pass
 * straight through to IWagesPayrollCategory, turning enums into ints and a null BackFillYear into
 * -1. The two STP category setters keep phase 1 and phase 2 consistent around LumpSumE, and that
 * pairing decides which help text Stp1CategoryHelpText returns. ExemptList merges the service's
 * allowable exemptions with the category's chosen ones into checkable rows, and writes only the
 * checked rows back. The linked-employee hooks from UIPayrollCategory are filled in through the
 * wages and employee payroll details services, and UIHourlyWagesPayrollCategoryList wraps a
 * sequence of these categories.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;
using Enums = VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public class UIHourlyWagesPayrollCategory : UIPayrollCategory, IUIEntity<IWagesPayrollCategory>
    {
        /// <summary>
        /// Help texts for the phase 1 STP category field; Stp1CategoryHelpText returns
        /// LUMP_SUM_E_HELP_TEXT when IsShowingLumpSumEHelpText() is true and COMMON_STP2_HELP_TEXT
        /// otherwise.
        /// </summary>
        private const string COMMON_STP2_HELP_TEXT = "STP Phase 2 is coming. You’ll need to assign new ATO categories to your payroll categories. You can get a head start by assigning the categories now.";
        private const string LUMP_SUM_E_HELP_TEXT = "Lump Sum E works differently in STP Phase 2. You'll be able to set this up when your business moves to Phase 2.";

        public UIHourlyWagesPayrollCategory(IWagesPayrollCategory payrollCategory)
            : base(payrollCategory)
        {
        }

        /// <summary>
        /// Hides the base property with the wages type; the as cast yields null if the wrapped
        /// object is not an IWagesPayrollCategory.
        /// </summary>
        new public IWagesPayrollCategory BusinessObject 
        {
            get
            {
                return base.BusinessObject as IWagesPayrollCategory; 
            }
        }

        /// <summary>
        /// Narrows InjectBusinessObject to the wages type and forwards to the base.
        /// </summary>
        public new void InjectBusinessObject(IWagesPayrollCategory businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        [BusinessEntityPropertyMapping("Description")]
        public string CategoryName 
        { 
            get
            {
                return BusinessObject.Description; 
            }
            set
            {
                // Stored trimmed, so "  Base Hourly " is saved as "Base Hourly".
                BusinessObject.Description = value.Trim();
            }
        }

        /// <summary>
        /// Exposes the HourlyWagesPayRate enum as its int value for binding; the setter casts the
        /// int straight back to the enum.
        /// </summary>
        [BusinessEntityPropertyMapping("PayRate")]
        public int PayRateType
        {
            get
            {
                return (int)BusinessObject.PayRate;
            }

            set
            {
                BusinessObject.PayRate = (Enums.Payroll.HourlyWagesPayRate)value;
            }
        }

        public decimal FixedHourlyPayRate
        {
            get { return BusinessObject.FixedHourlyPayRate; }
            set { BusinessObject.FixedHourlyPayRate = value; }
        }

        public decimal PayRateMultiplier
        {
            get { return BusinessObject.PayRateMultiplier; }
            set { BusinessObject.PayRateMultiplier = value; }
        }

        public bool AutoAdjustBase
        {
            get { return BusinessObject.AutoAdjustBase; }
            set { BusinessObject.AutoAdjustBase = value; }
        }

        public bool ExcludeFromSuperannuationGuarantee
        {
            get { return BusinessObject.IsExcludedFromSuperGuarantee; }
            set { BusinessObject.IsExcludedFromSuperGuarantee = value; }
        }

        /// <summary>
        /// Same int-to-enum pattern as PayRateType, for WagePayrollCategoryType.
        /// </summary>
        public int WageType
        {
            get { return (int)BusinessObject.WageType; }
            set { BusinessObject.WageType = (Enums.Payroll.WagePayrollCategoryType)value; }
        }

        /// <summary>
        /// Only the setter is overridden, so reads use the base getter. Writes go through
        /// base.Stp2Category so the Stp2Category override below is not re-entered; otherwise the
        /// two setters would keep calling each other without end.
        /// </summary>
        public override Enums.STPCategory StpCategory
        {
            set
            {
                base.StpCategory = value;

                // Choosing LumpSumE for phase 1 forces phase 2 to LumpSumE as well.
                if (value == Enums.STPCategory.LumpSumE)
                {
                    base.Stp2Category = Enums.STPCategory.LumpSumE;
                }
                else if (Stp2Category == Enums.STPCategory.LumpSumE)
                {
                    // Moving phase 1 away from LumpSumE resets a phase 2 LumpSumE to Blank; any
                    // other phase 2 value is left as it is.
                    base.Stp2Category = Enums.STPCategory.Blank;
                }

            }
        }

        /// <summary>
        /// Mirrors the rule above: picking LumpSumE for phase 2 also sets phase 1 to LumpSumE
        /// through the base setter. Picking anything else leaves phase 1 untouched, so phase 1 can
        /// stay LumpSumE while phase 2 is Blank, which is the state in which the Lump Sum E help
        /// text shows.
        /// </summary>
        public override Enums.STPCategory Stp2Category
        {
            set
            {
                base.Stp2Category = value;

                if (value == Enums.STPCategory.LumpSumE)
                {
                    base.StpCategory = Enums.STPCategory.LumpSumE;
                }
            }
        }

        /// <summary>
        /// Each read calls Context.CreateService, so a single read of ExemptList asks for the
        /// service twice.
        /// </summary>
        private IIntWagesPayrollCategoryService WagesService
        {
            get
            {
                return this.Context.CreateService<IIntWagesPayrollCategoryService>();
            }
        }

        [BusinessEntityPropertyMapping("ExemptPayrollCategories")]
        public IList<UIExemptPayrollCategory> ExemptList
        {
            get
            {
                // Builds one row per allowable exemption, in the order the service returns them. A
                // single probe ref is reused: its id and type are overwritten for each row, and
                // Selected is whether ExemptPayrollCategories contains a ref equal to the probe.
                // Exemptions stored on the category but missing from the allowable list produce no
                // row.
                IList<UIExemptPayrollCategory> exemptionSummaries = new List<UIExemptPayrollCategory>();
                IList<IWagesExemptPayrollCategoryRef> selectedExemptions = BusinessObject.ExemptPayrollCategories;
                IWagesExemptPayrollCategoryRef newExemptionRef = WagesService.GetNewWagesExemptPayrollCategoryRef();
                foreach (IWagesExemptPayrollCategorySummary availableExemptionSummary in WagesService.GetAllAllowableExemptions())
                {
                    newExemptionRef.PayrollCategoryId = availableExemptionSummary.PayrollCategoryId;
                    newExemptionRef.PayrollCategoryTypeEnum = availableExemptionSummary.PayrollCategoryTypeEnum;
                    exemptionSummaries.Add(new UIExemptPayrollCategory(availableExemptionSummary.PayrollCategoryId,
                                                                       (int)availableExemptionSummary.PayrollCategoryTypeEnum,
                                                                       availableExemptionSummary.PayrollCategoryTypeEnum.ToString(),               
                                                                       availableExemptionSummary.Description,
                                                                       selectedExemptions.Contains(newExemptionRef)));
                }
                return exemptionSummaries;
            }

            set
            {
                // The setter replaces the stored list outright. It is cleared, then a fresh ref is
                // added for each row whose Selected is true; unselected rows add nothing, so an
                // input with no selected rows leaves the list empty.
                BusinessObject.ExemptPayrollCategories.Clear();

                IEnumerable<UIExemptPayrollCategory> exemptPayrollCategories = value.Where(e => e.Selected);
                foreach (UIExemptPayrollCategory exemptPayrollCategory in exemptPayrollCategories)
                {
                    IWagesExemptPayrollCategoryRef newExemption = WagesService.GetNewWagesExemptPayrollCategoryRef();
                    newExemption.PayrollCategoryId = exemptPayrollCategory.PayrollCategoryId;
                    // The row's int type is cast back to WagesExemptPayrollCategoryType, reversing
                    // the int cast the getter made.
                    newExemption.PayrollCategoryTypeEnum = (Enums.WagesExemptPayrollCategoryType)exemptPayrollCategory.PayrollCategoryType;
                    BusinessObject.ExemptPayrollCategories.Add(newExemption);
                }
            }
        }

        public string Stp1CategoryHelpText
        {
            get
            {
                return IsShowingLumpSumEHelpText() ? LUMP_SUM_E_HELP_TEXT : COMMON_STP2_HELP_TEXT;
            }
        }

        public int BackFillYear
        {
            // -1 stands for no back-fill year in both directions: a null stored value reads as -1,
            // writing -1 stores null, and any other value is stored as is.
            get { return BusinessObject.BackFillYear == null ? -1 : BusinessObject.BackFillYear.Value; }
            set { BusinessObject.BackFillYear = value == -1 ? (int?) null : (int?) value; }
        }

        /// <summary>
        /// True only for a saved category whose phase 1 category is LumpSumE and whose phase 2
        /// category is still Blank; for a new category it is always false. This static form takes
        /// all three inputs, and the instance overload below supplies this object's IsNew and
        /// categories.
        /// </summary>
        public static bool IsShowingLumpSumEHelpText(bool isNew, Enums.STPCategory stp1Category, Enums.STPCategory stp2Category)
        {
            return !isNew && stp1Category == Enums.STPCategory.LumpSumE && stp2Category == Enums.STPCategory.Blank;
        }

        public string BackFillYearText
        {
            get
            {
                // Text produced by PayrollUtility from BackFillYear, with -1 when no year is
                // stored.
                return PayrollUtility.GenerateBackFillYearText(BackFillYear);
            }
        }

        public bool IsShowingLumpSumEHelpText()
        {
            return IsShowingLumpSumEHelpText(IsNew, StpCategory, Stp2Category);
        }

        protected override ReadOnlyCollection<int> GetLinkedEmployeesDisableList(IIntEmployeePayrollDetailsService payrollDetailsService)
        {
            // Both system categories are fetched and the hourly one is checked first. The system
            // hourly category returns employees on hourly-basis payroll, the system salary
            // category returns those on salary-basis payroll, and any other category gets the base
            // result, an empty list. A null system category just skips its check.
            IWagesPayrollCategory systemHourlyCategory = WagesService.GetSystemHourlyWages();
            IWagesPayrollCategory systemSalaryCategory = WagesService.GetSystemSalaryWages();

            if (systemHourlyCategory != null && Id == systemHourlyCategory.Id)
            {
                return new List<int>(payrollDetailsService.GetEmployeesOnHourlyBasisPayroll()).AsReadOnly();
            }

            if (systemSalaryCategory != null && Id == systemSalaryCategory.Id)
            {
                return new List<int>(payrollDetailsService.GetEmployeesOnSalaryBasisPayroll()).AsReadOnly();
            }
            return base.GetLinkedEmployeesDisableList(payrollDetailsService);
        }

        protected override ReadOnlyCollection<int> GetInitialSelectedEmployees(IIntEmployeePayrollDetailsService payrollDetailsService)
        {
            // Finds employees whose payroll details hold a wages line for this category,
            // identified by its Id with the HourlyWages type, and copies them into a read-only
            // list.
            IBasicPayrollCategoryRef categoryRef = payrollDetailsService.GetNewBasicPayrollCategoryRefVO(
                                                                                                            Id, 
                                                                                                            PayrollCategoryType.HourlyWages);
            
            return new List<int>(payrollDetailsService.GetEmployeesWithWagesDetailLine(categoryRef)).AsReadOnly();
        }
    }

    /// <summary>
    /// List of UI wrappers for wages payroll categories; all of the building is done by
    /// UIEntityList.
    /// </summary>
    public class UIHourlyWagesPayrollCategoryList : UIEntityList<UIHourlyWagesPayrollCategory, IWagesPayrollCategory>
    {
        public UIHourlyWagesPayrollCategoryList(IEnumerable<IWagesPayrollCategory> payrollCategoryList)
            : base(payrollCategoryList)
        {
        }
    }
}
