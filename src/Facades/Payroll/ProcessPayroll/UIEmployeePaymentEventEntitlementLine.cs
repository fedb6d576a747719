/*
 * Presents an entitlement line, which is an hourly line, as a UI entity. Both PayrollCategoryId
 * and PayrollCategory read and write EntitlementPayrollCategoryId. The category object is built on
 * first read through the entitlement category service and then cached. Entitlement lines take a
 * resource-based group label, group order 20 and logical order 5.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.Core;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Leave;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll
{
    public class UIEmployeePaymentEventEntitlementLine : UIEmployeePaymentEventHourlyLine, IUIEntity<IEmployeePaymentEventEntitlementLine>
    {
        #region Fields

        /// <summary>
        /// Cache for PayrollCategory; writing PayrollCategoryId does not clear it, so a category
        /// already read stays as it was.
        /// </summary>
        private UIPayrollCategory _payrollCategory;

        #endregion

        #region Constructors

        public UIEmployeePaymentEventEntitlementLine()
        {
        }

        public UIEmployeePaymentEventEntitlementLine(IEmployeePaymentEventEntitlementLine detailsLine) : base(detailsLine)
        {
        }

        #endregion

        #region Non-Mapped Properties

        public new IEmployeePaymentEventEntitlementLine BusinessObject { get { return base.BusinessObject as IEmployeePaymentEventEntitlementLine; } }

        /// <summary>
        /// Maps the generic category id onto the entitlement-specific field, so code written
        /// against the base type edits this field.
        /// </summary>
        [BusinessEntityPropertyMapping("EntitlementPayrollCategoryId")]
        public override int PayrollCategoryId { get { return BusinessObject.EntitlementPayrollCategoryId; } set { BusinessObject.EntitlementPayrollCategoryId = value; } }
        public override string GroupLabel
        {
            get { return Resources.Languages.StandardPay_Group_Entitlements; }
        }

        /// <summary>
        /// Group order 20 puts entitlements ahead of expense groups, which use 30.
        /// </summary>
        public override int GroupOrder { get { return 20; } }
        public override int LogicalOrder { get { return 5; } }

        #endregion

        #region Standard Payment Fields

        /// <summary>
        /// Assigning null clears only the cache; the next read rebuilds from the id still stored.
        /// </summary>
        [BusinessEntityPropertyMapping("EntitlementPayrollCategoryId")]
        public override UIPayrollCategory PayrollCategory { get { return _payrollCategory ?? (_payrollCategory = BuildUIObject<IIntEntitlementPayrollCategoryService, IEntitlementPayrollCategory, UIEntitlementPayrollCategory>(BusinessObject.EntitlementPayrollCategoryId)); } set { _payrollCategory = value; if (value != null) BusinessObject.EntitlementPayrollCategoryId = value.Id; } }

        #endregion

        #region Methods

        /// <summary>
        /// Hides the base method with a typed overload that forwards to it.
        /// </summary>
        public new void InjectBusinessObject(IEmployeePaymentEventEntitlementLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
        #endregion
    }
}
