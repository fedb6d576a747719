/*
 * Holds one payroll category row for a checkable exempt list: its id, numeric type, type
 * description, description and selected flag. The IUICheckable members map onto these properties,
 * so ticking the row through the interface and setting Selected change the same value. Clone
 * copies the row so it can be edited apart from the original.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public class UIExemptPayrollCategory : UIObject, IUICheckable, ICloneable<UIExemptPayrollCategory>
    {
        public UIExemptPayrollCategory() { }

        /// <summary>
        /// The payrollCategoryTypeDesc argument is stored in TypeDescription, and ReadOnly is left
        /// at false.
        /// </summary>
        public UIExemptPayrollCategory(int payrollCategoryId, int payrollCategoryType, string payrollCategoryTypeDesc, string description, bool selected)
        {
            PayrollCategoryId = payrollCategoryId;
            PayrollCategoryType = payrollCategoryType;
            TypeDescription = payrollCategoryTypeDesc;
            Description = description;
            Selected = selected;
        }

        public int PayrollCategoryId { get; set; }
        public int PayrollCategoryType { get; set; }
        public string Description { get; set; }
        public bool Selected { get; set; }
        public string TypeDescription { get; set; }

        #region IUICheckable Members

        /// <summary>
        /// Checked keeps no value of its own; it reads and writes Selected, so both always agree.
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

        public bool ReadOnly { get; set; }

        #endregion

        /// <summary>
        /// Passes the five constructor values in constructor order; ReadOnly is not passed, so a
        /// copy starts with ReadOnly false whatever the source had.
        /// </summary>
        public UIExemptPayrollCategory Clone()
        {
            return new UIExemptPayrollCategory(PayrollCategoryId, PayrollCategoryType, TypeDescription, Description, Selected);
        }
    }
}
