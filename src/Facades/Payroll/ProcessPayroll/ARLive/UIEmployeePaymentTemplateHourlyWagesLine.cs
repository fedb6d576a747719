/*
 * Adapts an hourly wages template line for a grid. Category ids, notes and hours pass through to
 * the wrapped business object. Description and the two STP categories are resolved once from the
 * injected reference data by the hourly wages category id, then cached. Changing hours flags the
 * line for recalculation. The set of focusable grid columns is built once per type on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIEmployeePaymentTemplateHourlyWagesLine :
        UIEmployeePaymentTemplateFinancialAndHourlyLine,
        IUIEntity<IEmployeePaymentTemplateHourlyWagesLine>
    {
        private string _description;
        private STPCategory _stp2Category;
        private STPCategory _stpCategory;

        /// <summary>
        /// Contains a list of columns which will receive focus.
        /// </summary>
        private readonly Lazy<IEnumerable<string>> _activeColumns = new Lazy<IEnumerable<string>>(GetFocusablePropertyNames);

        public UIEmployeePaymentTemplateHourlyWagesLine(IEmployeePaymentTemplateHourlyWagesLine detailsLine) : base(detailsLine)
        {
        }

        public new IEmployeePaymentTemplateHourlyWagesLine BusinessObject => base.BusinessObject as IEmployeePaymentTemplateHourlyWagesLine;

        public int HourlyWagesPayrollCategoryId
        {
            get => BusinessObject.HourlyWagesPayrollCategoryId;
            set => BusinessObject.HourlyWagesPayrollCategoryId = value;
        }

        public int? EntitlementPayrollCategoryId
        {
            get => BusinessObject.EntitlementPayrollCategoryId;
            set => BusinessObject.EntitlementPayrollCategoryId = value;
        }

        public int TempCategory
        {
            // A missing entitlement category reads as 0. Writing 0 is ignored, so this property
            // can never clear the id. For example, setting 7 and then 0 leaves
            // EntitlementPayrollCategoryId at 7.
            get => EntitlementPayrollCategoryId ?? 0;
            set
            {
                if (value != 0)
                {
                    EntitlementPayrollCategoryId = value;
                }
            }
        }

        public string Notes
        {
            get => BusinessObject.Notes;
            set => BusinessObject.Notes = value;
        }

        /// <summary>
        /// This reads PayrollCategories by key directly, unlike the STP getters, which search
        /// values by Id and tolerate a missing entry. The result is cached, so a later change of
        /// HourlyWagesPayrollCategoryId keeps the old description.
        /// </summary>
        public override string Description => 
            _description ?? (_description = ReferenceDataContainer.PayrollCategories[BusinessObject.HourlyWagesPayrollCategoryId].Description);

        public override STPCategory StpCategory
        {
            get
            {
                // 0 marks "not resolved yet". A category whose StpCategory really is 0 is searched
                // again on every read. A cached value is kept even if the category id changes
                // later.
                if (_stpCategory != 0)
                    return _stpCategory;
                // This is a linear search over all categories. If no category matches, 0 is
                // returned and nothing is cached.
                var item = ReferenceDataContainer.PayrollCategories.Values.FirstOrDefault(a => a.Id == BusinessObject.HourlyWagesPayrollCategoryId);
                if (item != null)
                    _stpCategory = item.StpCategory;
                return _stpCategory;
            }
        }

        public override STPCategory Stp2Category
        {
            get
            {
                // This uses the same 0-as-unresolved caching as StpCategory, but reads the
                // category's Stp2Category.
                if (_stp2Category != 0)
                    return _stp2Category;
                var item = ReferenceDataContainer.PayrollCategories.Values.FirstOrDefault(a => a.Id == BusinessObject.HourlyWagesPayrollCategoryId);
                if (item != null)
                    _stp2Category = item.Stp2Category;
                return _stp2Category;
            }
        }

        public override decimal? Hours
        {
            get => BusinessObject.Hours;
            set
            {
                // An unchanged value, including null to null, returns without flagging a
                // recalculation.
                if (BusinessObject.Hours == value)
                    return;

                // The flag is raised before the write so the line is marked for recalculation from
                // hours.
                PerformHoursRecalculation = true;
                // Null is written as 0, so clearing hours records zero hours on the business
                // object.
                BusinessObject.Hours = value ?? 0;
            }
        }

        /// <summary>
        /// This typed overload lets callers pass the specific line interface; it forwards to the
        /// base injection.
        /// </summary>
        public void InjectBusinessObject(IEmployeePaymentTemplateHourlyWagesLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public bool HasErrors()
        {
            // Only Error-severity results count, so a line with warnings alone reports no errors.
            return ValidationService.Validate(BusinessObject).Count(x => x.Severity == Severity.Error) > 0;
        }

        public UIEmployeePaymentTemplateHourlyWagesLine Clone()
        {
            return null;
        }

        public override bool CanFocus(string gridColumnFieldName)
        {
            // The Lazy evaluates the name list on the first call and reuses it. The check is an
            // exact string match against four names.
            return _activeColumns.Value.Contains(gridColumnFieldName);
        }

        private static IEnumerable<string> GetFocusablePropertyNames()
        {
            // The drill-down grid column is named literally. The other three names are taken from
            // property expressions, so they follow renames of those properties.
            yield return "colDrillDown_ExtGridView";
            yield return ObjectDescriber.GetName((UIEmployeePaymentTemplateDeductionLine _) => _.Hours);
            yield return ObjectDescriber.GetName((UIEmployeePaymentTemplateDeductionLine _) => _.Amount);
            yield return ObjectDescriber.GetName((UIEmployeePaymentTemplateDeductionLine _) => _.Job);
        }
    }
}
