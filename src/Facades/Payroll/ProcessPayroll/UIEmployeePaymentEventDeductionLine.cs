/*
 * Wraps a deduction line's business object as a UI financial line whose Amount shows the stored
 * value with its sign flipped. The payroll category is built on first read from
 * DeductionPayrollCategoryId through the deduction category service and then cached. Assigning a
 * category writes its Id back to the business object.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.Core;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Model.Facades.TaxTables;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    public class UIEmployeePaymentEventDeductionLine : UIEmployeePaymentEventFinancialLine, IUIEntity<IEmployeePaymentEventDeductionLine>
    {
        #region Fields

        /// <summary>
        /// Holds the category built by PayrollCategory or the one last assigned to it; setting
        /// DeductionPayrollCategoryId directly leaves this cache unchanged.
        /// </summary>
        private UIPayrollCategory _payrollCategory;

        #endregion

        #region Constructors

        public UIEmployeePaymentEventDeductionLine(IEmployeePaymentEventDeductionLine detailsLine) : base(detailsLine)
        {
        }

        #endregion

        #region Non-Mapped Properties

        /// <summary>
        /// The `as` cast gives null if the base holds a business object of another type.
        /// </summary>
        public new IEmployeePaymentEventDeductionLine BusinessObject { get { return base.BusinessObject as IEmployeePaymentEventDeductionLine; } }

        #endregion

        #region Methods

        public new void InjectBusinessObject(IEmployeePaymentEventDeductionLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
        #endregion

        /// <summary>
        /// Ranks deduction lines at 3, between hourly lines (1) and entitlement lines (5).
        /// </summary>
        public override int LogicalOrder { get { return 3; } }

        #region Standard Payment Fields

        [MultiCurrencyAmountMapping("AmountMutable")]
        public override decimal Amount { get { return -base.Amount; } set { base.Amount = -value; } }
        public int DeductionPayrollCategoryId { get { return BusinessObject.DeductionPayrollCategoryId; } set { BusinessObject.DeductionPayrollCategoryId = value; } }
        /// <summary>
        /// Assigning null clears the cache but keeps the stored id, so the next read rebuilds the
        /// category from that id.
        /// </summary>
        public override UIPayrollCategory PayrollCategory { get { return _payrollCategory ?? (_payrollCategory = BuildUIObject<IIntDeductionPayrollCategoryService, IDeductionPayrollCategory, UIDeductionPayrollCategory>(BusinessObject.DeductionPayrollCategoryId)); } set { _payrollCategory = value; if (value != null) BusinessObject.DeductionPayrollCategoryId = value.Id; } }

        #endregion
    }
}
