/*
 * Adapts an employee payment template tax line for an editable grid, building on the shared
 * financial-line wrapper. It shows the stored amount with its sign flipped and takes its
 * description from the payroll category reference data. It flags employees whose payroll detail
 * marks additional income, and it lets only a fixed pair of grid columns take focus.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.Utilities.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIEmployeePaymentTemplateTaxLine : UIEmployeePaymentTemplateFinancialLine, IUIEntity<IEmployeePaymentTemplateTaxLine>
    {
        private string _description;
        /// <summary>
        /// Built on the first CanFocus call from GetFocusablePropertyNames. The Lazy keeps the
        /// iterator itself, which yields the two names again on each Contains.
        /// </summary>
        private readonly System.Lazy<IEnumerable<string>> _activeColumns = new System.Lazy<IEnumerable<string>>(GetFocusablePropertyNames);

        public UIEmployeePaymentTemplateTaxLine(IEmployeePaymentTemplateTaxLine detailsLine)
            : base(detailsLine)
        {
        }

        public new IEmployeePaymentTemplateTaxLine BusinessObject
        {
            get { return base.BusinessObject as IEmployeePaymentTemplateTaxLine; }
        }

        public override int LogicalOrder
        {
            get { return 4; }
        }

        [MultiCurrencyAmountMapping("AmountMutable")]
        [BusinessEntityPropertyMapping("Amount")]
        public override decimal Amount
        {
            // The business object holds the amount with the opposite sign, e.g. a stored -250
            // shows as 250 and entering 250 stores -250.
            get { return base.Amount*-1; }
            set { base.Amount = value*-1; }
        }

        public int TaxPayrollCategoryId
        {
            get { return BusinessObject.TaxPayrollCategoryId; }
            set { BusinessObject.TaxPayrollCategoryId = value; }
        }

        public override string Description
        {
            // Looked up once by TaxPayrollCategoryId and kept in _description; later reads return
            // the kept text.
            get { return _description ?? (_description = ReferenceDataContainer.PayrollCategories[BusinessObject.TaxPayrollCategoryId].Description); }
        }

        public override bool DisplayWarningIcon
        {
            get
            {
                // Gives false when EmployeeId is unset, the details collection is missing, no
                // entry matches, or the entry's value is missing. Only an AdditionalIncome income
                // stream gives true.
                if (EmployeeId != null)
                {
                    var payDetail = ReferenceDataContainer.EmployeePayrollDetails?.FirstOrDefault(a => a.Value.EmployeeId == EmployeeId);
                    if (payDetail == null)
                        return false;

                    return payDetail.Value.Value?.IncomeStream == IncomeStreamOptions.AdditionalIncome;
                }

                return false;
            }
        }

        public int? EmployeeId { get; set; }

        public new IList<IEmployeePaymentTemplateFinancialLineJobAllocation> JobAllocation
        {
            get { return ((IEmployeePaymentTemplateFinancialLine)BusinessObject).JobAllocationList; }
        }

        public void InjectBusinessObject(IEmployeePaymentTemplateTaxLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public override bool CanFocus(string gridColumnFieldName)
        {
            return _activeColumns.Value.Contains(gridColumnFieldName);
        }

        private static IEnumerable<string> GetFocusablePropertyNames()
        {
            // Names come from UIEmployeePaymentTemplateDeductionLine's Amount and Job properties;
            // CanFocus compares grid column names against these two strings.
            yield return ObjectDescriber.GetName<UIEmployeePaymentTemplateDeductionLine, decimal>(_ => _.Amount);
            yield return ObjectDescriber.GetName<UIEmployeePaymentTemplateDeductionLine, string>(_ => _.Job);
        }
    }
}
