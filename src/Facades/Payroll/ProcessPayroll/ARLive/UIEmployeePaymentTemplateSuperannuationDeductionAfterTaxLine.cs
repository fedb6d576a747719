/*
 * Adapts an after-tax superannuation deduction line of an employee payment template for grid
 * display and entry. The amount is shown as the negative of the stored value. The description
 * comes from the payroll category reference data and is cached on first read. Only the Amount and
 * Job columns accept focus. BusinessObject and InjectBusinessObject narrow the base members to the
 * after-tax line type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class UIEmployeePaymentTemplateSuperannuationDeductionAfterTaxLine : UIEmployeePaymentTemplateFinancialLine, IUIEntity<IEmployeePaymentTemplateSuperannuationDeductionAfterTaxLine>
    {
        private string _description;
        /// <summary>
        /// Holds this instance's sequence of focusable column names. The names are taken from the
        /// Amount and Job properties of UIEmployeePaymentTemplateDeductionLine, so renaming those
        /// properties changes which columns can be focused here.
        /// </summary>
        private readonly Lazy<IEnumerable<string>> _activeColumns = new Lazy<IEnumerable<string>>(GetFocusablePropertyNames);

        /// <summary>
        /// Initializes a new instance of the UIEmployeePaymentTemplateSuperannuationDeductionAfterTaxLine class.
        /// </summary>
        public UIEmployeePaymentTemplateSuperannuationDeductionAfterTaxLine(IEmployeePaymentTemplateSuperannuationDeductionAfterTaxLine detailsLine)
            : base(detailsLine)
        {
        }

        public new IEmployeePaymentTemplateSuperannuationDeductionAfterTaxLine BusinessObject
        {
            // The as cast yields null when the wrapped line is of another type.
            get { return base.BusinessObject as IEmployeePaymentTemplateSuperannuationDeductionAfterTaxLine; }
        }

        public new void InjectBusinessObject(IEmployeePaymentTemplateSuperannuationDeductionAfterTaxLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public override int LogicalOrder
        {
            get { return 3; }
        }

        public int SuperannuationDeductionAfterTaxPayrollCategoryId
        {
            get
            {
                return BusinessObject.SuperannuationDeductionAfterTaxPayrollCategoryId;
            }
            set
            {
                BusinessObject.SuperannuationDeductionAfterTaxPayrollCategoryId = value;
            }
        }

        /// <summary>
        /// Display description (from company file) for the payroll category
        /// </summary>
        public override string Description
        {
            // Cached after the first read, so a later change to the category id does not change
            // the text returned. The id must be a key in PayrollCategories.
            get { return _description ?? (_description = ReferenceDataContainer.PayrollCategories[BusinessObject.SuperannuationDeductionAfterTaxPayrollCategoryId].Description); }
        }

        /// <summary>
        /// Gets or sets the amount with its sign reversed
        /// </summary>
        [MultiCurrencyAmountMapping("AmountMutable")]
        public override decimal Amount
        {
            // Shown and stored values are negatives of each other: entering 50 stores -50, and a
            // stored -50 reads back as 50.
            get { return -base.Amount; }
            set { base.Amount = -value; }
        }

        public override bool CanFocus(string gridColumnFieldName)
        {
            // Membership uses default string equality, so the column name must match in exact
            // case.
            return _activeColumns.Value.Contains(gridColumnFieldName);
        }

        private static IEnumerable<string> GetFocusablePropertyNames()
        {
            yield return Huxley.Utilities.Reflection.ObjectDescriber.GetName((UIEmployeePaymentTemplateDeductionLine _) => _.Amount);
            yield return Huxley.Utilities.Reflection.ObjectDescriber.GetName((UIEmployeePaymentTemplateDeductionLine _) => _.Job);
        }
    }
}
