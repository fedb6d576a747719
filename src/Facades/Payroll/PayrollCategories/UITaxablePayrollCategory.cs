/*
 * Holds one payroll category row for state payroll tax selection: its id, its
 * StatePayrollTaxPayrollCategoryType, its description and whether it is selected.
 * PayrollCategoryTypeText sorts the type into one of three localised display labels. Checked maps
 * onto Selected so that checkable lists can tick the row.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.Resources;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public class UITaxablePayrollCategory : UIObject, IUICheckable
    {
        public UITaxablePayrollCategory() { }

        /// <summary>
        /// ReadOnly is not set here and starts as false.
        /// </summary>
        public UITaxablePayrollCategory(int payrollCategoryId, StatePayrollTaxPayrollCategoryType payrollCategoryType, string description, bool selected)
        {
            PayrollCategoryId = payrollCategoryId;
            PayrollCategoryType = payrollCategoryType;
            Description = description;
            Selected = selected;
        }
        public int PayrollCategoryId { get; set; }
        public StatePayrollTaxPayrollCategoryType PayrollCategoryType { get; set; }
        public string Description { get; set; }
        public bool Selected { get; set; }
        public string PayrollCategoryTypeText 
        {
            get
            {
                var typeText = string.Empty;
                // Wage and Deduction each get their own label, while all three superannuation
                // types share one label. For example, WorkersCompSuperannuation and
                // PayrollTaxSuperannuation both show the Superannuation text. Any other enum value
                // gives an empty string.
                switch (PayrollCategoryType)
                {
                    case StatePayrollTaxPayrollCategoryType.Wage:
                        typeText = Languages.Enum_StatePayrollTaxPayrollCategoryType_Wages;
                        break;
                    case StatePayrollTaxPayrollCategoryType.Deduction:
                        typeText = Languages.Enum_StatePayrollTaxPayrollCategoryType_Deductions;
                        break;
                    case StatePayrollTaxPayrollCategoryType.PayrollTaxSuperannuation:
                    case StatePayrollTaxPayrollCategoryType.WorkersCompSuperannuation:
                    case StatePayrollTaxPayrollCategoryType.SchedulerOfPaymentsSuperannuation:
                        typeText = Languages.Enum_StatePayrollTaxPayrollCategoryType_Superannuation;
                        break;
                }

                return typeText;
            }
        }


        #region IUICheckable Members

        /// <summary>
        /// Checked keeps no value of its own; it reads and writes Selected.
        /// </summary>
        public bool Checked 
        {
            get 
            {
                return Selected;
            }
            set 
            {
                Selected = value;
            }
        }

        public bool ReadOnly { get; set ; }

        #endregion
    }
}
