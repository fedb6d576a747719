/*
 * Wraps an hourly wages pay line for the UI, exposing its category ids, notes and hours. The wages
 * and entitlement UI categories are built from their ids on first read and then cached. Clone
 * builds a fresh hourly line through the employee payment event service and copies this line's
 * fields onto it. HasErrors runs the validation service over the business line.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.Entities.PayrollAU;
    using VALNEVIK.Huxley.API.Enums.Payroll;
    using VALNEVIK.Huxley.API.Services.PayrollAU;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
    using System;
    using System.Linq;

    public class UIEmployeePaymentEventHourlyWagesLine : UIEmployeePaymentEventFinancialAndHourlyLine, IUIEntity<IEmployeePaymentEventHourlyWagesLine>
    {
        /// <summary>
        /// Cached UI category built from HourlyWagesPayrollCategoryId on first read.
        /// </summary>
        private UIPayrollCategory _payrollCategory;
        /// <summary>
        /// Cached entitlement category; it stays null while the entitlement id has no value.
        /// </summary>
        private UIPayrollCategory _entitlementPayrollCategory;

        public UIEmployeePaymentEventHourlyWagesLine(IEmployeePaymentEventHourlyWagesLine detailsLine)
            : base(detailsLine)
        {
        }

        new public IEmployeePaymentEventHourlyWagesLine BusinessObject
        {
            get
            {
                return base.BusinessObject as IEmployeePaymentEventHourlyWagesLine;
            }
        }

        public int HourlyWagesPayrollCategoryId
        {
            get
            {
                return this.BusinessObject.HourlyWagesPayrollCategoryId;
            }
            set
            {
                // Changing the id does not clear _payrollCategory, so a category read earlier
                // stays cached with the old id.
                this.BusinessObject.HourlyWagesPayrollCategoryId = value;
            }
        }

        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                if (_payrollCategory == null)
                {
                    // The category is fetched through the wages payroll category service and
                    // wrapped as an hourly wages category.
                    _payrollCategory = BuildUIObject<IIntWagesPayrollCategoryService, IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(this.BusinessObject.HourlyWagesPayrollCategoryId);
                }

                return _payrollCategory;
            }
            set
            {
                // Assigning null clears the cache but keeps the id, so the next read rebuilds the
                // category from that id.
                _payrollCategory = value;

                if (value != null)
                {
                    this.BusinessObject.HourlyWagesPayrollCategoryId = value.Id;
                }
            }
        }

        public string Notes
        {
            get
            {
                return this.BusinessObject.Notes;
            }

            set
            {
                this.BusinessObject.Notes = value;
            }
        }

        public int? EntitlementPayrollCategoryId
        {
            get
            {
                return this.BusinessObject.EntitlementPayrollCategoryId;
            }
        }

        public UIPayrollCategory EntitlementPayrollCategory
        {
            get
            {
                if (_entitlementPayrollCategory == null)
                {
                    // When the id has no value nothing is built; null is returned and the check
                    // repeats on each read.
                    if (this.BusinessObject.EntitlementPayrollCategoryId.HasValue)
                    {
                        _entitlementPayrollCategory = BuildUIObject<IIntEntitlementPayrollCategoryService, IEntitlementPayrollCategory, UIEntitlementPayrollCategory>(this.BusinessObject.EntitlementPayrollCategoryId.Value);
                    }
                }

                return _entitlementPayrollCategory;
            }
        }

        /// <summary>
        /// Setting null stores zero hours.
        /// </summary>
        public override decimal? Hours
        {
            get
            {
                return this.BusinessObject.Hours;
            }

            set
            {
                this.BusinessObject.Hours = value ?? 0m;
            }
        }

        /// <summary>
        /// clone this line
        /// </summary>
        /// <returns>clone</returns>
        new public UIEmployeePaymentEventHourlyWagesLine Clone()
        {
            // The clone is a separate business object from the service, so later edits to it do
            // not touch this line.
            var businessObject = ((IEmployeePaymentEventService)Context.CreateService<IIntEmployeePaymentEventService>(false)).GetNewHourlyWagesLine();

            // Only the fields assigned below are carried over to the new line.
            businessObject.AccountId = this.BusinessObject.AccountId;
            businessObject.Hours = this.BusinessObject.Hours;
            businessObject.StartDate = this.BusinessObject.StartDate;
            businessObject.EndDate = this.BusinessObject.EndDate;
            businessObject.HourlyWagesPayrollCategoryId = this.BusinessObject.HourlyWagesPayrollCategoryId;
            businessObject.Notes = this.BusinessObject.Notes;
            businessObject.EntitlementPayrollCategoryId = this.BusinessObject.EntitlementPayrollCategoryId;

            // The as cast gives null if the built wrapper is not an hourly wages line.
            return this.BuildUIObject(businessObject) as UIEmployeePaymentEventHourlyWagesLine;
        }

        /// <summary>
        /// Injects the business object.
        /// </summary>
        /// <param name="businessObject">The business object.</param>
        new public void InjectBusinessObject(IEmployeePaymentEventHourlyWagesLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public bool HasErrors()
        {
            // Only Error severity results count, so a line with warnings alone returns false.
            return ValidationService.Validate(this.BusinessObject).Count(x => x.Severity == Severity.Error) > 0;
        }
    }
}
