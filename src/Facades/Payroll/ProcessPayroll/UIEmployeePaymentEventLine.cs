/*
 * Wraps a plain pay line for the UI. It maps PayrollCategoryId to the business line and caches a
 * UI category built from that id on first read. A LogicalOrder of 1 places it after lines that
 * keep the base value of 0 within the same group.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    using VALNEVIK.Huxley.API.Database;
    using VALNEVIK.Huxley.API.Entities.PayrollAU;
    using VALNEVIK.Huxley.API.Services.PayrollAU;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
    using System.Diagnostics.CodeAnalysis;

    public class UIEmployeePaymentEventLine : UIEmployeePaymentEventFinancialLine, IUIEntity<IEmployeePaymentEventLine>
    {
        private UIPayrollCategory _payrollCategory;

        public UIEmployeePaymentEventLine(IEmployeePaymentEventLine detailsLine)
            : base(detailsLine)
        {
        }

        new public IEmployeePaymentEventLine BusinessObject
        {
            get
            {
                return base.BusinessObject as IEmployeePaymentEventLine;
            }
        }

        /// <summary>
        /// Because the value is 1, lines that keep the base value 0 come first within the same
        /// group.
        /// </summary>
        public override int LogicalOrder
        {
            get
            {
                return 1;
            }
        }

        public override int PayrollCategoryId
        {
            get
            {
                return this.BusinessObject.PayrollCategoryId;
            }
            set
            {
                // The id is written straight to the business line, and the cached _payrollCategory
                // is not cleared.
                this.BusinessObject.PayrollCategoryId = value;
            }
        }

        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                if (_payrollCategory == null)
                {
                    // The category is built through the wages payroll category service as an
                    // hourly wages category from the business line's id.
                    _payrollCategory = this.BuildUIObject<IIntWagesPayrollCategoryService, IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(this.BusinessObject.PayrollCategoryId);
                }

                return _payrollCategory;
            }
            set
            {
                // Assigning null clears the cache and keeps the id, so the next read rebuilds from
                // it.
                _payrollCategory = value;

                if (value != null)
                {
                    this.BusinessObject.PayrollCategoryId = value.Id;
                }
            }
        }

        /// <summary>
        /// Injects the business object.
        /// </summary>
        /// <param name="businessObject">The business object.</param>
        new public void InjectBusinessObject(IEmployeePaymentEventLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
    }
}
