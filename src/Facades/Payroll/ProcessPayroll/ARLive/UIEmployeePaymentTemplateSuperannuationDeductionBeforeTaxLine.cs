/*
 * Adapts a before-tax superannuation deduction line of an employee payment template for grid
 * display and entry, and mirrors the after-tax line in every member. The displayed amount is the
 * negative of the stored amount. The description is looked up from payroll category reference data
 * by the line's category id and then kept. Only the Amount and Job columns accept focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    /// <summary>
    /// Add functionality to operate on the core entity behind UIEmployeePaymentTemplateSuperannuationDeductionBeforeTaxLine
    /// </summary>
    public class UIEmployeePaymentTemplateSuperannuationDeductionBeforeTaxLine
        : UIEmployeePaymentTemplateFinancialLine, 
          IUIEntity<IEmployeePaymentTemplateSuperannuationDeductionBeforeTaxLine>
    {
        private string _description;
        /// <summary>
        /// Sequence of focusable column names for this instance, built from the Amount and Job
        /// properties of UIEmployeePaymentTemplateDeductionLine rather than from this class.
        /// </summary>
        private readonly Lazy<IEnumerable<string>> _activeColumns = new Lazy<IEnumerable<string>>(GetFocusablePropertyNames);

        /// <summary>
        /// Initializes a new instance of the UIEmployeePaymentTemplateSuperannuationDeductionBeforeTaxLine class.
        /// </summary>
        public UIEmployeePaymentTemplateSuperannuationDeductionBeforeTaxLine(IEmployeePaymentTemplateSuperannuationDeductionBeforeTaxLine detailsLine)
            : base(detailsLine)
        {
        }

        public new IEmployeePaymentTemplateSuperannuationDeductionBeforeTaxLine BusinessObject
        {
            // Returns null when the wrapped line is not a before-tax superannuation deduction
            // line.
            get { return base.BusinessObject as IEmployeePaymentTemplateSuperannuationDeductionBeforeTaxLine; }
        }

        /// <summary>
        /// Narrows the accepted type to the before-tax line and forwards to the base injection.
        /// </summary>
        public new void InjectBusinessObject(IEmployeePaymentTemplateSuperannuationDeductionBeforeTaxLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public override int LogicalOrder
        {
            get { return 3; }
        }

        public int SuperannuationDeductionBeforeTaxPayrollCategoryId
        {
            get
            {
                return BusinessObject.SuperannuationDeductionBeforeTaxPayrollCategoryId;
            }
            set
            {
                BusinessObject.SuperannuationDeductionBeforeTaxPayrollCategoryId = value;
            }
        }

        /// <summary>
        /// Gets or sets the amount with its sign reversed
        /// </summary>
        [MultiCurrencyAmountMapping("AmountMutable")]
        public override decimal Amount
        {
            // A stored amount of -30 is shown as 30, and typing 30 stores -30, so the grid shows
            // the deduction as a positive number.
            get { return -base.Amount; }
            set { base.Amount = -value; }
        }


        /// <summary>
        /// Display description (from company file) for the payroll category
        /// </summary>
        public override string Description
        {
            // Kept after the first lookup, so changing
            // SuperannuationDeductionBeforeTaxPayrollCategoryId later leaves the old description
            // in place. The id must exist in PayrollCategories.
            get { return _description ?? (_description = ReferenceDataContainer.PayrollCategories[BusinessObject.SuperannuationDeductionBeforeTaxPayrollCategoryId].Description); }
        }

        public override bool CanFocus(string gridColumnFieldName)
        {
            // Case-sensitive default equality decides whether the grid column name is one of the
            // two focusable names.
            return _activeColumns.Value.Contains(gridColumnFieldName);
        }

        private static IEnumerable<string> GetFocusablePropertyNames()
        {
            yield return Huxley.Utilities.Reflection.ObjectDescriber.GetName((UIEmployeePaymentTemplateDeductionLine _) => _.Amount);
            yield return Huxley.Utilities.Reflection.ObjectDescriber.GetName((UIEmployeePaymentTemplateDeductionLine _) => _.Job);
        }

    }
}
