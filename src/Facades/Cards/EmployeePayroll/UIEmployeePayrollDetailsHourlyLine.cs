/*
 * Adapts an hourly wages business line for the payroll details UI and keeps its Amount in step
 * with its hours. Setting Hours stores the value and calls RecalculateAmount, which multiplies
 * Hours by HourlyRate. HourlyRate reads the cached UIHourlyWagesPayrollCategory built from
 * HourlyWagesPayrollCategoryId and, unless that category fixes the rate, combines its multiplier
 * with the pay basis of EmployeePayrollDetail. Unlike the other lines in these files, the category
 * cache is cleared only when the id actually changes.
 */
using System;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsHourlyLine : UIEmployeePayrollDetailsLineBase, IUIEntity<IEmployeePayrollDetailsHourlyWagesLine>
    {
        private UIPayrollCategory _payrollCategory;

        public UIEmployeePayrollDetailsHourlyLine(IEmployeePayrollDetailsHourlyWagesLine detailsLine) : base(detailsLine) { }

        public new void InjectBusinessObject(IEmployeePayrollDetailsHourlyWagesLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public new IEmployeePayrollDetailsHourlyWagesLine BusinessObject
        {
            get { return base.BusinessObject as IEmployeePayrollDetailsHourlyWagesLine; }
        }

        public override int LogicalOrder { get { return 1; } }

        [BusinessEntityPropertyMapping("HourlyWagesPayrollCategoryId")]
        public override int PayrollCategoryId
        {
            get { return BusinessObject.HourlyWagesPayrollCategoryId; }
            set
            {
                if (BusinessObject.HourlyWagesPayrollCategoryId != value)
                {
                    _payrollCategory = null;
                }
                BusinessObject.HourlyWagesPayrollCategoryId = value;
            }
        }

        public decimal HourlyRate
        {
            get
            {
                // The PayrollCategory getter below builds this type, so the cast matches the
                // cached object.
                var uiPayrollCategory = (UIHourlyWagesPayrollCategory) PayrollCategory;
                if (uiPayrollCategory.PayRateType == (int) WagesPayrollCategoryPayRateType.FixedHourlyRate)
                {
                    return uiPayrollCategory.FixedHourlyPayRate;
                }
                // Without EmployeePayrollDetail a non-fixed rate has no base to scale, and the
                // rate falls back to 0.
                if (EmployeePayrollDetail != null)
                {
                    if (EmployeePayrollDetail.PayBasis == EmployeePayBasis.Hourly)
                    {
                        // Hourly basis: a multiplier of 1.5 on an employee rate of 30 gives 45.
                        return uiPayrollCategory.PayRateMultiplier * EmployeePayrollDetail.HourlyRate;
                    }
                    // Salary basis, divided left to right: for example AnnSalary 52000, a
                    // frequency giving 26 pays a year and 40 hours gives 52000 / 26 / 40 = 50 per
                    // hour, and a multiplier of 1.5 then yields 75.
                    decimal payrollAnnualSalaryHourlyRate = EmployeePayrollDetail.AnnSalary / PayrollUtility.NumberOfPaysPerYear((int) EmployeePayrollDetail.PayFrequency) / EmployeePayrollDetail.HoursInWeeklyPayPeriod;
                    return uiPayrollCategory.PayRateMultiplier * payrollAnnualSalaryHourlyRate;
                }
                return 0;
            }
        }

        public void RecalculateAmount()
        {
            // Rounds to cents with midpoints going away from zero, so 12.345 becomes 12.35 rather
            // than the banker's 12.34.
            Amount = Math.Round(HourlyRate * Hours.Value, 2, MidpointRounding.AwayFromZero);
        }

        public override decimal Amount
        {
            get { return BusinessObject.Amount; }
            set { if (BusinessObject.Amount != value) { BusinessObject.Amount = value; } }
        }

        public override decimal? Hours
        {
            get { return BusinessObject.Hours; }
            set
            { 
                // A null value is stored as 0, so clearing nonzero hours also recalculates Amount
                // to 0.
                value = value.HasValue ? value : 0;
                
                if (BusinessObject.Hours != value.Value)
                {
                    BusinessObject.Hours = value.Value;
                    RecalculateAmount();
                } 
            }
        }

        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                if (_payrollCategory == null)
                {
                    _payrollCategory = BuildUIObject<IIntWagesPayrollCategoryService, IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(PayrollCategoryId);
                }
                return _payrollCategory;
            }
        }

        public override int? JobId
        {
            get { return BusinessObject.JobId; }
            set { if (BusinessObject.JobId != value) BusinessObject.JobId = value; }
        }
    }
}
