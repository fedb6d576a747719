/*
 * Wraps an entitlement line of an employee payment template for display in a grid, grouped under
 * the entitlements label with group order 20 and logical order 5. It inherits hours handling from
 * the hourly line and adds the entitlement payroll category id, which reads and writes straight
 * through to the business object. The row description is looked up by that id in the reference
 * payroll categories and cached, and only the hours column accepts focus.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    using System.Collections.Generic;
    using System.Linq;
    using API.Base;
    using Huxley.API.Entities.PayrollAU;
    using Huxley.API.Projections;
    using Huxley.API.Services.Entities;
    using Base;
    using Resources;
    using Huxley.Utilities.Reflection;

    public class UIEmployeePaymentTemplateEntitlementLine : UIEmployeePaymentTemplateHourlyLine,
                                                                ICanFocus
    {
        #region Fields

        private string _description;

        /// <summary>
        /// Built once per instance, on the first CanFocus call, from GetFocusablePropertyNames.
        /// </summary>
        private readonly System.Lazy<IEnumerable<string>> _activeColumns = new System.Lazy<IEnumerable<string>>(GetFocusablePropertyNames);

        #endregion

        public UIEmployeePaymentTemplateEntitlementLine(IEmployeePaymentTemplateEntitlementLine detailsLine)
            : base(detailsLine)
        {
        }

        public new IEmployeePaymentTemplateEntitlementLine BusinessObject
        {
            get
            {
                return base.BusinessObject as IEmployeePaymentTemplateEntitlementLine;
            }
        }

        public override string GroupLabel
        {
            get
            {
                return Languages.StandardPay_Group_Entitlements;
            }
        }

        public override int GroupOrder
        {
            get
            {
                return 20;
            }
        }

        public override int LogicalOrder
        {
            get
            {
                return 5;
            }
        }

        public int EntitlementPayrollCategoryId
        {
            get { return BusinessObject.EntitlementPayrollCategoryId; }
            set
            {
                BusinessObject.EntitlementPayrollCategoryId = value;
            }
        }

        public override string Description
        {
            get
            {
                // Null means no description has been found yet; when no category matches, nothing
                // is cached, the getter returns null and the lookup runs again on the next read.
                if (_description == null)
                {
                    var payrollCategory = ReferenceDataContainer.PayrollCategories.Values.FirstOrDefault(a => a.Id == BusinessObject.EntitlementPayrollCategoryId);
                    if (payrollCategory != null)
                    {
                        _description = payrollCategory.Description;
                    }
                }
                return _description;
            }
        }

        public void InjectBusinessObject(IEmployeePaymentTemplateEntitlementLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// True only for field names produced by GetFocusablePropertyNames; any other name gives
        /// false.
        /// </summary>
        public bool CanFocus(string gridColumnFieldName)
        {
            return _activeColumns.Value.Contains(gridColumnFieldName);

        }

        /// <summary>
        /// Yields a single name, taken from an expression that selects Hours, so hours is the only
        /// column of this line that takes focus.
        /// </summary>
        private static IEnumerable<string> GetFocusablePropertyNames()
        {
            yield return ObjectDescriber.GetName<UIEmployeePaymentTemplateDeductionLine>(_ => _.Hours);
        }
    }
}
